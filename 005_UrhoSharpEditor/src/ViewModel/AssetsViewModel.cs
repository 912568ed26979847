/*
 * Backs the asset tree by exposing the root folder as a one-item sequence and tracking the
 * selected item. When the folder watcher reports a structure change, the path is made
 * project-relative and marshalled to the main window's dispatcher. There the deepest already-read
 * folder on that path is refreshed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autofac;
using GalaSoft.MvvmLight;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.ViewModel
{
	public class AssetsViewModel : ViewModelBase
	{
		private readonly Lazy<View.MainWindow> _mainWindow;
		private readonly ProjectDocument _project;
		private readonly FolderViewModel _root;
		private readonly ProjectFolderWatcher _watcher;

		private AbstractAssetViewModel _selectedItem;

		public AssetsViewModel(ProjectDocument project, ProjectFolderWatcher watcher, Lazy<View.MainWindow> mainWindow,
			FileViewModelFactory fileViewModelFactory)
		{
			_project = project;
			_watcher = watcher;
			_mainWindow = mainWindow;
			_watcher.StructureChange += HandleChange;
			_root = new RootFolderViewModel(project.ProjectFolder, fileViewModelFactory);
		}

		public IEnumerable<FolderViewModel> RootFolder
		{
			get { yield return _root; }
		}

		public AbstractAssetViewModel SelectedItem
		{
			get => _selectedItem;
			set => Set(() => SelectedItem, ref _selectedItem, value);
		}

		private void HandleChange(object sender, FileSystemEventArgs e)
		{
			var path = _project.GetRelPath(e.FullPath);
			void DoAction() => UpdatePath(path.Split(Path.DirectorySeparatorChar));
			View.MainWindow mainWindow;
			try
			{
				// Resolving the window can throw ObjectDisposedException, and the change is then
				// dropped instead of refreshed.
				mainWindow = _mainWindow.Value;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			mainWindow.Dispatcher.BeginInvoke((Action) DoAction);
		}

		private void UpdatePath(string[] segments)
		{
			if (segments.Length == 1)
			{
				_root.Refresh();
			}
			else
			{
				var pos = 0;
				var folder = _root;
				while (true)
				{
					// A folder that was never read holds nothing stale, and testing IsExpanded
					// first keeps Folders from forcing a directory read.
					if (!folder.IsExpanded)
					{
						return;
					}
					var nextFolder = folder.Folders.FirstOrDefault(a => a.Name == segments[pos]) as FolderViewModel;
					if (nextFolder == null)
					{
						break;
					}
					// Example: Data\Textures\a.png gives three segments. Data is found at pos 0
					// and Textures at pos 1, then pos becomes 2, so Textures refreshes and a.png
					// is never looked up as a folder.
					if (++pos == segments.Length - 1)
					{
						nextFolder.Refresh();
						return;
					}
					folder = nextFolder;
				}
				if (folder.Files.FirstOrDefault(a => a.Name == segments[pos]) != null)
				{
					folder.Refresh();
				}
				else
				{
					folder.Refresh();
				}
			}
		}
	}
}
