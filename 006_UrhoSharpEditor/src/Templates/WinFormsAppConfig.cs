using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// Startup settings of the desktop program.
	/// </summary>
	public class WinFormsAppConfig : IFileTemplate
	{
		public WinFormsAppConfig (ProjectOptions args)
		{
		}

		public string TransformText ()
		{
			return """
				<?xml version="1.0" encoding="utf-8"?>
				<configuration>
				  <startup>
				    <supportedRuntime version="v4.0" sku=".NETFramework,Version=v4.5" />
				  </startup>
				</configuration>

				""";
		}
	}
}
