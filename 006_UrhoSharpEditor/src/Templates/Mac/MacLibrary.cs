using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.Mac
{
	/// <summary>
	/// The Mac program is the desktop program, run by Mono, in a project of its own.
	/// </summary>
	public class MacLibrary : WinFormsLibrary
	{
		public MacLibrary (ProjectOptions args, SolutionGenerator solution) : base (args, solution, "Mac", args.MacLibraryId)
		{
		}
	}
}
