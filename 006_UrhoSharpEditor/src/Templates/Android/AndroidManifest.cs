/*
 * Produces AndroidManifest.xml for the Android app. The package is com. plus the lowercased
 * default namespace, so MyGame gives com.mygame.
 */
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.Android
{
	/// <summary>
	/// The Android app's manifest: its package, version, name and icon.
	/// </summary>
	public class AndroidManifest : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public AndroidManifest (ProjectOptions args)
		{
			_args = args;
		}

		public string TransformText ()
		{
			// versionCode 1 and versionName 1.0 are fixed, and minSdkVersion 15 is the lowest
			// Android API level the app installs on.
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<manifest xmlns:android="http://schemas.android.com/apk/res/android" package="com.{{_args.DefaultNamespace.ToLowerInvariant ()}}" android:versionCode="1" android:versionName="1.0">
				  <uses-sdk android:minSdkVersion="15" />
				  <application android:label="{{_args.ProjectName}}" android:icon="@drawable/icon" />
				</manifest>

				""";
		}
	}
}
