using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.iOS
{
	/// <summary>
	/// The iOS app delegate: once launching has finished, runs the first concrete Urho
	/// application of the core assembly with the assets of the Data folder.
	/// </summary>
	public class AppDelegate : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public AppDelegate (ProjectOptions args)
		{
			_args = args;
		}

		public string TransformText ()
		{
			return $$"""
				using System;
				using System.Linq;
				using System.Reflection;
				using System.Threading.Tasks;
				using Foundation;
				using UIKit;
				using Urho;

				namespace {{_args.DefaultNamespace}}.iOS
				{
					[Register ("AppDelegate")]
					public class AppDelegate : UIApplicationDelegate
					{
						public override bool FinishedLaunching (UIApplication app, NSDictionary options)
						{
							LaunchGame ();
							return true;
						}

						async void LaunchGame ()
						{
							await Task.Yield ();
							var gameType = Assembly.Load ("{{_args.ProjectName}}").GetTypes ().First (_ => _.IsSubclassOf (typeof (Application)) && !_.IsAbstract);
							((Application)Activator.CreateInstance (gameType, new ApplicationOptions ("Data"))).Run ();
						}
					}
				}

				""";
		}
	}
}
