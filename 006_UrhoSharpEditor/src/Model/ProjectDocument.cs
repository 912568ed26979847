/*
 * Manages a project root on disk. ProjectDocument turns the folder into a full path, loads the
 * options in urhosharp.json or creates and saves them, and makes sure the Data and CoreData
 * subfolders exist. CodeFolder wraps a ProjectDocument to find the C# sources and the hidden
 * VisualStudio folder that holds generated projects. Both depend on GetRelPath, which turns
 * absolute paths into paths relative to the project root or to Data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UrhoSharpEditor.Model
{
	public class CodeFolder
	{
		private readonly ProjectDocument _project;

		/// <summary>
		/// This name is both the folder that holds the generated solution under the project root
		/// and the prefix that FindScripts filters out.
		/// </summary>
		public static readonly string Folder = "VisualStudio";

		public CodeFolder (ProjectDocument project)
		{
			_project = project;
		}

		public string ProjectName {
			get { return _project.Options.ProjectName; }
		}

		public string ProjectFolder {
			get { return _project.ProjectFolder; }
		}

		public ICollection<string> FindScripts ()
		{
			// Paths are relative to the project root, so the case-insensitive prefix test drops
			// everything under a top-level VisualStudio folder. It also drops a root folder such
			// as VisualStudioTools.
			return Directory.GetFiles (ProjectFolder, "*.cs", SearchOption.AllDirectories).Select (_project.GetRelPath).Where (h => !h.StartsWith (Folder, StringComparison.InvariantCultureIgnoreCase)).ToList ();
		}

		/// <summary>
		/// Creates project solution folder.
		/// </summary>
		/// <returns>The solution folder.</returns>
		public string GetSolutionPath ()
		{
			var visualStudioFolder = Path.Combine (_project.ProjectFolder, Folder);
			Directory.CreateDirectory (visualStudioFolder);
			var vsDirInfo = new DirectoryInfo (visualStudioFolder);
			// The directory is created first, because DirectoryInfo attributes can only be set on
			// a path that exists.
			vsDirInfo.Attributes |= FileAttributes.Hidden;
			return visualStudioFolder;
		}

		/// <summary>
		/// Gets project platform-independent assembly (aka PCL, aka Core) folder.
		/// </summary>
		/// <returns>The core library path.</returns>
		public string GetCoreLibraryPath ()
		{
			return _project.ProjectFolder;
		}
	}

	public class ProjectDocument
	{
		public ProjectDocument (string folder)
		{
			ProjectFolder = Path.GetFullPath (folder);
			Directory.CreateDirectory (folder);
			// LoadOptions returns null when urhosharp.json is missing, unreadable or unparsable.
			// New options are then named after the last folder segment (C:\Games\Space Run gives
			// "Space Run") and written back.
			Options = LoadOptions ();
			if (Options == null) {
				Options = new ProjectOptions (Path.GetFileName (ProjectFolder));
				SaveOptions ();
			}

			DataFolder = Path.Combine (ProjectFolder, "Data");
			Directory.CreateDirectory (DataFolder);

			CoreDataFolder = Path.Combine (ProjectFolder, "CoreData");
			Directory.CreateDirectory (CoreDataFolder);
		}

		void SaveOptions ()
		{
			string urhoProjectFile = Path.Combine (ProjectFolder, "urhosharp.json");
			try {
				var json = JsonConvert.SerializeObject (Options);
				json.WriteAllText (urhoProjectFile);
			} catch (Exception exc) {
				System.Diagnostics.Trace.WriteLine (exc);
				Console.Error.WriteLine (exc);
			}
		}

		ProjectOptions LoadOptions ()
		{
			string urhoProjectFile = Path.Combine (ProjectFolder, "urhosharp.json");
		    if (!File.Exists (urhoProjectFile)) return null;

		    try {
		        var json = File.ReadAllText (urhoProjectFile, Encoding.UTF8);
		        return JsonConvert.DeserializeObject<ProjectOptions> (json);
		    } catch (Exception exc) {
		        System.Diagnostics.Trace.WriteLine (exc);
		        Console.Error.WriteLine (exc);
		        return null;
		    }
		}

		public ProjectOptions Options { get; set; }

		/// <summary>
		/// Project core data folder
		/// </summary>
		/// <value>The core data folder.</value>
		public string CoreDataFolder { get; set;}

		/// <summary>
		/// Project folder
		/// </summary>
		/// <value>The project folder.</value>
		public string ProjectFolder { get; }

		public IDisposable Scope { get; set; }

		/// <summary>
		/// Project data folder
		/// </summary>
		/// <value>The data folder.</value>
		public string DataFolder { get; }

		public void Dispose ()
		{
			Scope.Dispose ();
		}

		public string GetRelPath (string path)
		{
			return GetRelPath (path, ProjectFolder);
		}

		string GetRelPath (string path, string baseFolder)
		{
			// Without the trailing separator, MakeRelativeUri treats the base as a file and
			// resolves against its parent. For example, "/p" and "/p/Data/a.png" would give
			// "p/Data/a.png" instead of "Data/a.png".
			if (!baseFolder.EndsWith (Path.DirectorySeparatorChar.ToString ()))
				baseFolder += Path.DirectorySeparatorChar;
			var uri = UrlEncodePath (baseFolder).MakeRelativeUri (UrlEncodePath(path));
			var builder = new StringBuilder();
			// URI segments come back escaped, so each one is unescaped and rejoined with the
			// platform separator. "Data/My%20Map.xml" becomes "Data\My Map.xml" on Windows.
			foreach (var part in uri.ToString ().Split (new char[] { '/' })) {
				if (builder.Length != 0) {
					builder.Append (Path.DirectorySeparatorChar);
				}
				builder.Append (Uri.UnescapeDataString (part));
			}
			return builder.ToString();
		}

		public string GetDataPath (string path)
		{
			return GetRelPath (path, DataFolder);
		}

		private Uri UrlEncodePath(string path)
		{
			// Both paths must be absolute, because the Uri constructor rejects relative strings.
			return new Uri (path);
		}
	}
}
