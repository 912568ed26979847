/*
 * Generates a solution for a project folder and checks it by parsing the files it writes. The
 * solution's project lines give each project's path and guid, and each project file must repeat
 * its guid, point its project references at guids that match, list only items that exist, and
 * include the scripts or data that belong to it. A second generation must keep an edited source
 * file and add a newly written script.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UrhoSharpEditor.Model;
using Xunit;

namespace GamesGraphicsMedia.Tests.UrhoSharpEditor
{
	public class SolutionGeneratorTests : IDisposable
	{
		private readonly string _root = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());

		public void Dispose ()
		{
			Directory.Delete (_root, true);
		}

		/// <summary>
		/// Creates empty files under the Game folder and returns their full paths.
		/// </summary>
		private string[] Write (params string[] files)
		{
			var paths = files.Select (file => Path.Combine (_root, "Game", file)).ToArray ();
			foreach (var path in paths) {
				Directory.CreateDirectory (Path.GetDirectoryName (path));
				File.WriteAllText (path, "");
			}
			return paths;
		}

		private static string Resolve (string folder, string path)
		{
			// Paths in the generated files use backslashes, so they are converted to the local
			// separator and made absolute.
			return Path.GetFullPath (Path.Combine (folder, path.Replace ('\\', Path.DirectorySeparatorChar)));
		}

		[Fact]
		public void GenerateFilesWritesEveryProjectOfTheSolutionWithItsScriptsAndData ()
		{
			var scripts = Write ("Game.cs", Path.Combine ("Scripts", "Player.cs"));
			var data = Write (Path.Combine ("Data", "Scene.xml"), Path.Combine ("Data", "Models", "Box.mdl"), "Extra.pak");
			var project = new ProjectDocument (Path.Combine (_root, "Game"));

			var solution = new SolutionGenerator (new CodeFolder (project), project).GenerateFiles ();

			var solutionFolder = Path.GetDirectoryName (solution);
			// Each match captures a project's path and its guid from the solution's Project lines.
			var projects = Regex.Matches (File.ReadAllText (solution), "Project\\(\"[^\"]+\"\\) = \"[^\"]+\", \"([^\"]+)\", \"([^\"]+)\"")
				.ToDictionary (match => Resolve (solutionFolder, match.Groups [1].Value), match => Guid.Parse (match.Groups [2].Value));
			Assert.Equal (7, projects.Count);
			foreach (var (path, id) in projects) {
				var text = File.ReadAllText (path);
				var folder = Path.GetDirectoryName (path);
				// Each project file's ProjectGuid must match the guid the solution gives for it.
				Assert.Equal (id, Guid.Parse (Regex.Match (text, "<ProjectGuid>(.+?)</ProjectGuid>").Groups [1].Value));
				foreach (Match reference in Regex.Matches (text, "<ProjectReference Include=\"([^\"]+)\">\\s*<Project>(.+?)</Project>"))
					Assert.Equal (projects [Resolve (folder, reference.Groups [1].Value)], Guid.Parse (reference.Groups [2].Value));
				// Reference and HarvestDirectory elements are skipped, and every other item with
				// an Include must point at a file that exists.
				var items = Regex.Matches (text, "<(?!Reference |HarvestDirectory )\\w+ Include=\"([^\"]+)\"").Select (match => Resolve (folder, match.Groups [1].Value)).ToList ();
				Assert.All (items, item => Assert.True (File.Exists (item), item));
				if (path.EndsWith (".wixproj"))
					Assert.Contains (Path.Combine (folder, "Product.wxs"), items);
				else
					Assert.Subset (items.ToHashSet (), (folder == project.ProjectFolder ? scripts : data).ToHashSet ());
			}
		}

		[Fact]
		public void GenerateFilesAgainKeepsEditedSourcesAndListsNewScripts ()
		{
			var project = new ProjectDocument (Path.Combine (_root, "Game"));
			var generator = new SolutionGenerator (new CodeFolder (project), project);
			// Program.cs lies in the WinForms folder next to the generated solution.
			var program = Path.Combine (Path.GetDirectoryName (generator.GenerateFiles ()), "WinForms", "Program.cs");
			File.WriteAllText (program, "// edited");
			Write ("Added.cs");

			generator.GenerateFiles ();

			Assert.Equal ("// edited", File.ReadAllText (program));
			// A script added between the two runs is listed by its path relative to the project
			// folder.
			Assert.Contains ("<Compile Include=\"Added.cs\" />", File.ReadAllText (Path.Combine (project.ProjectFolder, "Game.csproj")));
		}
	}
}
