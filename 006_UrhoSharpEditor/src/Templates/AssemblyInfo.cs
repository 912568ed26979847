using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// Assembly attributes of every generated project, named after the project.
	/// </summary>
	public class AssemblyInfo : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public AssemblyInfo (ProjectOptions args)
		{
			_args = args;
		}

		public string TransformText ()
		{
			return $$"""
				using System.Reflection;

				[assembly: AssemblyTitle ("{{_args.ProjectName}}")]
				[assembly: AssemblyProduct ("{{_args.ProjectName}}")]
				[assembly: AssemblyVersion ("1.0.0.0")]

				""";
		}
	}
}
