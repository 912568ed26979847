/*
 * Mac app configuration, produced exactly as the WinForms one from the same options.
 */
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.Mac
{
	public class AppConfig : WinFormsAppConfig
	{
		public AppConfig (ProjectOptions args) : base (args)
		{
		}
	}
}
