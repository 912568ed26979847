/*
 * The project's top-level folder node. It hides the code folder and the project files
 * urhosharp.json, editorlayout.json, packages.config and any .csproj, then applies the usual
 * hidden and system check. Subfolders are plain FolderViewModel nodes, so these rules apply only
 * at the root.
 */
using System;
using System.IO;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.ViewModel
{
	public class RootFolderViewModel : FolderViewModel
	{
		public RootFolderViewModel(string directory, FileViewModelFactory fileViewModelFactory) : base(directory,
			fileViewModelFactory)
		{
		}

		protected override bool DirectoryFilter(DirectoryInfo directory)
		{
			// Compared with ==, so the case must match, unlike the file names below.
			if (directory.Name == CodeFolder.Folder)
			{
				return false;
			}

			return base.DirectoryFilter(directory);
		}

		protected override bool FileFilter(FileInfo file)
		{
			if (string.Equals(file.Name, "urhosharp.json", StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			if (string.Equals(file.Name, "editorlayout.json", StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			if (string.Equals(file.Name, "packages.config", StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			if (string.Equals(file.Extension, ".csproj", StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			return base.FileFilter(file);
		}
	}
}
