using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.iOS
{
	/// <summary>
	/// The iOS entry point, handing over to the app delegate.
	/// </summary>
	public class Main : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public Main (ProjectOptions args)
		{
			_args = args;
		}

		public string TransformText ()
		{
			return $$"""
				using UIKit;

				namespace {{_args.DefaultNamespace}}.iOS
				{
					public class MainClass
					{
						static void Main (string[] args)
						{
							UIApplication.Main (args, null, "AppDelegate");
						}
					}
				}

				""";
		}
	}
}
