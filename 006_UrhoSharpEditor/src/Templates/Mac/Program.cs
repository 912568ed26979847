/*
 * Mac program: the WinForms program template, constructed with the extra argument "Mac".
 */
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.Mac
{
	public class Program : WinFormsProgram
	{
		public Program (ProjectOptions args) : base (args, "Mac")
		{
		}
	}
}
