/*
 * Produces the C# source of the Android launcher activity and fills in the default namespace and
 * project name from the project options.
 */
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.Android
{
	/// <summary>
	/// The Android launcher activity: shows an Urho surface running the first concrete Urho
	/// application of the core assembly, and hands the activity's pause and resume to it.
	/// </summary>
	public class AndroidGameActivity : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public AndroidGameActivity (ProjectOptions args)
		{
			_args = args;
		}

		public string TransformText ()
		{
			// In this $$ raw string, single braces stay literal C# and double braces are
			// interpolations. Assembly.Load takes ProjectName, so the core project's assembly name
			// must equal it. First throws at startup if that assembly has no non-abstract
			// Urho.Application subclass. The engine reads its resources from Data, which matches
			// the Assets\Data links the Android project file makes.
			return $$"""
				using System;
				using System.Linq;
				using System.Reflection;
				using Android.App;
				using Android.OS;
				using Android.Widget;
				using Urho;
				using Urho.Droid;

				namespace {{_args.DefaultNamespace}}.Droid
				{
					[Activity (Label = "{{_args.ProjectName}}", MainLauncher = true, Icon = "@drawable/icon")]
					public class GameActivity : Activity
					{
						protected override async void OnCreate (Bundle bundle)
						{
							base.OnCreate (bundle);
							var layout = new FrameLayout (this);
							var surface = new AbsoluteUrhoSurfacePlaceholder (this);
							layout.AddView (surface);
							SetContentView (layout);
							var gameType = Assembly.Load ("{{_args.ProjectName}}").GetTypes ().First (_ => _.IsSubclassOf (typeof (Urho.Application)) && !_.IsAbstract);
							await surface.Show (gameType, new ApplicationOptions ("Data"));
						}

						protected override void OnResume ()
						{
							UrhoSurface.OnResume ();
							base.OnResume ();
						}

						protected override void OnPause ()
						{
							UrhoSurface.OnPause ();
							base.OnPause ();
						}

						protected override void OnDestroy ()
						{
							UrhoSurface.OnDestroy ();
							base.OnDestroy ();
						}
					}
				}

				""";
		}
	}
}
