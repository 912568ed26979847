/*
 * Writes a multi-platform solution for a project. GenerateFiles first refreshes the script and
 * data lists, then renders each IFileTemplate into the hidden VisualStudio folder or the project
 * root, and copies binary assets from embedded resources. Solution, project and WiX files are
 * rewritten on every run. Sources, manifests, configs and images are created only when missing, so
 * edits to them survive regeneration. Project templates receive this generator along with the
 * options, which gives them access to Scripts, Data and UrhoSharpVersion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;

using UrhoSharpEditor.Templates;
using UrhoSharpEditor.Templates.iOS;
using UrhoSharpEditor.Templates.Android;
using UrhoSharpEditor.Templates.Mac;
using UrhoSharpEditor.Templates.UWP;
using UrhoSharpEditor.Templates.WIX;

namespace UrhoSharpEditor.Model
{
	public class SolutionGenerator
	{
		/// <summary>
		/// UTF-8 without a byte order mark, used for every generated file except the solution.
		/// </summary>
		public static Encoding UTF8 = new UTF8Encoding (false);

		/// <summary>
		/// Supplies the solution folder, the core library folder and the script list.
		/// </summary>
		public CodeFolder CodeFolder { get; private set; }

		private readonly ProjectDocument _project;

		/// <summary>
		/// Can be set before GenerateFiles, and is visible to any template that is handed this
		/// generator.
		/// </summary>
		public string UrhoSharpVersion { get; set; } = "1.4.47";

		public SolutionGenerator (CodeFolder codeFolder, ProjectDocument project)
		{
			this.CodeFolder = codeFolder;
			_project = project;
		}

		/// <summary>
		/// GenerateFiles rebuilds Scripts and Data on each run, replacing any values assigned
		/// beforehand.
		/// </summary>
		public ICollection<string> Scripts { get; set; }

		public string ProjectName {
			get { return _project.Options.ProjectName; }
		}

		public ICollection<string> Data { get; set; }

		public string GenerateFiles ()
		{
			// Both lists are filled before any template is rendered, because the project templates
			// built below are handed this generator and its Scripts and Data.
			UpdateScripts ();
			UpdateData ();

			/* Solution */
			var visualStudioFolder = CodeFolder.GetSolutionPath ();
			var solutionFileName = Path.Combine (visualStudioFolder, ProjectName + ".sln");
			// The solution alone uses Encoding.Default instead of the BOM-less UTF8 field.
			GenerateFile (solutionFileName, new SolutionFile (_project.Options), Encoding.Default);
			/* Core */
			var corePath = CodeFolder.GetCoreLibraryPath ();
			var corePortableProjectFile = new ProtableLibrary (_project.Options, this);
			GenerateFile (Path.Combine (corePath, ProjectName + ".csproj"), corePortableProjectFile);
			// The same WinFormsPackages template supplies packages.config for the core, WinForms,
			// iOS, Android and Mac projects.
			GenerateFileIfDoesntExist (Path.Combine (corePath, "packages.config"), new WinFormsPackages (_project.Options, this));

			var coreAssemblyInfo = new AssemblyInfo (_project.Options);
			// This goes in the VisualStudio folder rather than the root, so FindScripts, which
			// skips that prefix, keeps it out of Scripts.
			GenerateFileIfDoesntExist(Path.Combine(visualStudioFolder, "AssemblyInfo.cs"), coreAssemblyInfo);
			/* WinForms */
			var winFormsPath = Path.Combine (visualStudioFolder, "WinForms");
			var projectWinForm = new WinFormsLibrary (_project.Options, this);
			GenerateFile (Path.Combine (winFormsPath, ProjectName + ".WinForms.csproj"), projectWinForm);
			GenerateFileIfDoesntExist (Path.Combine (winFormsPath, "packages.config"), new WinFormsPackages (_project.Options, this));
			GenerateFileIfDoesntExist (Path.Combine (winFormsPath, "Program.cs"), new WinFormsProgram (_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (winFormsPath, "App.config"), new WinFormsAppConfig (_project.Options));
			var winFormsAssemblyInfo = new AssemblyInfo (_project.Options);
			// Each platform gets its own AssemblyInfo instance, written into a Properties
			// subfolder built by nested Path.Combine calls.
			GenerateFileIfDoesntExist (Path.Combine (Path.Combine (winFormsPath, "Properties"), "AssemblyInfo.cs"), winFormsAssemblyInfo);

			/* WIX */
			var wixPath = Path.Combine(visualStudioFolder, "WIX");
			// Like the .csproj files, the WiX project and Product.wxs are regenerated on every
			// run.
			GenerateFile (Path.Combine (wixPath, ProjectName + ".WinInstaller.wixproj"), new WixProjectFile (_project.Options));
			GenerateFile (Path.Combine (wixPath, "Product.wxs"), new WixProduct (_project.Options, this));

			/* UWP */
			var uwpPath = Path.Combine (visualStudioFolder, "UWP");
			var projectUwp = new UWPLibrary (_project.Options, this);
			GenerateFile (Path.Combine (uwpPath, ProjectName + ".UWP.csproj"), projectUwp);
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, ProjectName + ".UWP.nuget.targets"), new UWPNugetTargets(_project.Options, this));
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, "project.json"), new UWPProject(_project.Options, this));
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, "App.xaml"), new UWPApp(_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, "App.xaml.cs"), new UWPAppCode(_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, "Package.appxmanifest"), new UWPManifest (_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, "MainPage.xaml"), new UWPMainPage (_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (uwpPath, "MainPage.xaml.cs"), new UWPMainPageCode (_project.Options));
			GenerateFileIfDoesntExist(Path.Combine(Path.Combine(uwpPath, "Properties"), "Default.rd.xml"), new UWPDefaultRuntimeDirectives(_project.Options));

			var uwpAssemblyInfo = new AssemblyInfo (_project.Options);
			GenerateFileIfDoesntExist(Path.Combine(Path.Combine(uwpPath, "Properties"), "AssemblyInfo.cs"), uwpAssemblyInfo);

			// Binary files come from embedded resources with dotted, namespace-style names.
			// Path.Combine with several parts builds the Assets subfolder path.
			CopyFileIfDoesntExist (Path.Combine (uwpPath, ProjectName + ".Key.pfx"), "UrhoSharpEditor.Templates.UWP.Key.pfx");
			CopyFileIfDoesntExist (Path.Combine (uwpPath, "Assets", "LockScreenLogo.scale-200.png"), "UrhoSharpEditor.Templates.UWP.Assets.LockScreenLogo.scale-200.png");
			CopyFileIfDoesntExist (Path.Combine(uwpPath, "Assets", "SplashScreen.scale-200.png"), "UrhoSharpEditor.Templates.UWP.Assets.SplashScreen.scale-200.png");
			CopyFileIfDoesntExist (Path.Combine(uwpPath, "Assets", "Square150x150Logo.scale-200.png"), "UrhoSharpEditor.Templates.UWP.Assets.Square150x150Logo.scale-200.png");
			CopyFileIfDoesntExist (Path.Combine(uwpPath, "Assets", "Square44x44Logo.scale-200.png"), "UrhoSharpEditor.Templates.UWP.Assets.Square44x44Logo.scale-200.png");
			CopyFileIfDoesntExist (Path.Combine(uwpPath, "Assets", "Square44x44Logo.targetsize-24_altform-unplated.png"), "UrhoSharpEditor.Templates.UWP.Assets.Square44x44Logo.targetsize-24_altform-unplated.png");
			CopyFileIfDoesntExist (Path.Combine(uwpPath, "Assets", "StoreLogo.png"), "UrhoSharpEditor.Templates.UWP.Assets.StoreLogo.png");
			CopyFileIfDoesntExist (Path.Combine(uwpPath, "Assets", "Wide310x150Logo.scale-200.png"), "UrhoSharpEditor.Templates.UWP.Assets.Wide310x150Logo.scale-200.png");

			/* iOS*/
			var iOSPath = Path.Combine (visualStudioFolder, "iOS");
			var projectiOS = new iOSLibrary (_project.Options, this);
			GenerateFile (Path.Combine (iOSPath, ProjectName + ".iOS.csproj"), projectiOS);
			GenerateFileIfDoesntExist (Path.Combine (iOSPath, "packages.config"), new WinFormsPackages (_project.Options, this));
			GenerateFileIfDoesntExist (Path.Combine (iOSPath, "AppDelegate.cs"), new AppDelegate(_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (iOSPath, "Entitlements.plist"), new Entitlements(_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (iOSPath, "Info.plist"), new Info(_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (iOSPath, "Main.cs"), new Main(_project.Options));

			var iOSAssemblyInfo = new AssemblyInfo (_project.Options);
			GenerateFileIfDoesntExist(Path.Combine(Path.Combine(iOSPath, "Properties"), "AssemblyInfo.cs"), iOSAssemblyInfo);

			// The launch image is copied only if it is missing, so a replaced image is kept.
			CopyFileIfDoesntExist (Path.Combine (iOSPath, "Resources", "Default-568h@2x.png"), "UrhoSharpEditor.Templates.iOS.Resources.Default-568h@2x.png");

			/* Android */
			var androidPath = Path.Combine (visualStudioFolder, "Android");
			var projectAndroid = new AndroidLibrary (_project.Options, this);
			GenerateFile (Path.Combine (androidPath, ProjectName + ".Droid.csproj"), projectAndroid);
			GenerateFileIfDoesntExist (Path.Combine (androidPath, "packages.config"), new WinFormsPackages (_project.Options, this));
			GenerateFileIfDoesntExist (Path.Combine (androidPath, "GameActivity.cs"), new AndroidGameActivity (_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (Path.Combine (androidPath, "Properties"), "AndroidManifest.xml"), new AndroidManifest (_project.Options));

			var androidAssemblyInfo = new AssemblyInfo (_project.Options);
			GenerateFileIfDoesntExist (Path.Combine (Path.Combine (androidPath, "Properties"), "AssemblyInfo.cs"), androidAssemblyInfo);

			CopyFileIfDoesntExist (Path.Combine (androidPath, "Resources", "drawable", "Icon.png"), "UrhoSharpEditor.Templates.Android.Icon.png");
			/* Mac */
			var macPath = Path.Combine (visualStudioFolder, "Mac");
			var projectMac = new MacLibrary (_project.Options, this);
			// The Mac project is regenerated on each run; its packages.config, App.config and
			// Program.cs below are created only once.
			GenerateFile(Path.Combine(macPath, ProjectName + ".Mac.csproj"), projectMac);

			GenerateFileIfDoesntExist (Path.Combine (macPath, "packages.config"), new WinFormsPackages (_project.Options, this));
			GenerateFileIfDoesntExist (Path.Combine (macPath, "App.config"), new AppConfig (_project.Options));
			GenerateFileIfDoesntExist (Path.Combine (macPath, "Program.cs"), new Program (_project.Options));
		
			var macAssemblyInfo = new AssemblyInfo (_project.Options);
			GenerateFileIfDoesntExist (Path.Combine (Path.Combine (macPath, "Properties"), "AssemblyInfo.cs"), macAssemblyInfo);
			CopyFileIfDoesntExist (Path.Combine (macPath, "Ico.ico"), "UrhoSharpEditor.Templates.Mac.Ico.ico");

			// The caller gets the absolute path of the .sln, since it is built on the full project
			// folder.
			return solutionFileName;
		}

		void UpdateScripts ()
		{
			Scripts = CodeFolder.FindScripts ();
		}

		void UpdateData ()
		{
			// Collects every file under Data at any depth, plus the *.pak files directly in the
			// project root. All paths are relative to the project root rather than to Data, for
			// example "Data\Textures\a.png" and "Assets.pak".
			Data = Directory.GetFiles (_project.DataFolder, "*", SearchOption.AllDirectories)
				.Select (_project.GetRelPath).Concat (Directory.GetFiles (_project.ProjectFolder, "*.pak", SearchOption.TopDirectoryOnly).Select (_project.GetRelPath))
				.ToList ();
		}

		/// <summary>
		/// Lets hand-edited generated files survive regeneration.
		/// </summary>
		public static void GenerateFileIfDoesntExist (string fileName, IFileTemplate template)
		{
			// GetFullPath resolves a relative name against the current directory before the check.
			// An existing file is left as it is, whatever it contains.
			if (File.Exists (Path.GetFullPath (fileName)))
				return;
			GenerateFile (fileName, template);
		}

		public static void CopyFileIfDoesntExist (string fileName, string resourceName)
		{
			if (File.Exists (Path.GetFullPath (fileName)))
				return;
			CopyFile (fileName, resourceName);
		}

		public static void CopyFile (string fileName, string resourceName)
		{
			// Parent folders are created first, so the target directory exists before the bytes
			// are written.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));

			// Resources are looked up in the assembly that defines SolutionGenerator.
			// GetManifestResourceStream returns null for an unknown name, and then CopyTo throws.
			// The whole resource is buffered in memory before it is written to fileName.
			using (var resourceStream = typeof (SolutionGenerator).GetTypeInfo ().Assembly.GetManifestResourceStream (resourceName)) {
				var buffer = new MemoryStream ();
				resourceStream.CopyTo (buffer);
				buffer.ToArray ().WriteAllBytes (fileName);
			}
		}

		public static void GenerateFile (string fileName, IFileTemplate template)
		{
			// Uses the BOM-less UTF8 encoding by default.
			GenerateFile (fileName, template, UTF8);
		}

		public static void GenerateFile (string fileName, IFileTemplate template, Encoding encoding)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
			// Unlike GenerateFileIfDoesntExist, there is no existence check here. The template's
			// TransformText result is passed as the whole file text with the chosen encoding.
			template.TransformText().WriteAllText(fileName, encoding);
		}
	}
}
