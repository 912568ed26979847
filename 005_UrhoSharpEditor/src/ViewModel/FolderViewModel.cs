/*
 * A directory node in the asset tree that reads its contents lazily. The first access to Folders
 * or Files fills both lists at once, and Refresh discards them and raises change notification so
 * bound views read the directory again. Hidden and system entries are skipped through overridable
 * filters, .pak files are listed among the folders, and access errors appear as ExceptionViewModel
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.ViewModel
{
	public class FolderViewModel : AbstractAssetViewModel
	{
		private readonly string _directory;
		private readonly AssetHandler _assetHandler;
		private readonly IDocumentViewRegistry _viewRegistry;
		private readonly FileViewModelFactory _fileViewModelFactory;
		/// <summary>
		/// Null until the directory is read; both lists are set together and cleared together.
		/// </summary>
		private IList<AbstractAssetViewModel> _files;
		private IList<AbstractAssetViewModel> _folders;
		private ICommand _viewInExplorerCommand;

		public FolderViewModel(string directory, FileViewModelFactory fileViewModelFactory)
		{
			_directory = directory;
			_fileViewModelFactory = fileViewModelFactory;
			Name = Path.GetFileName(_directory);
		}

		public override string Name { get; }

		public override IList<AbstractAssetViewModel> Folders
		{
			get
			{
				if (_folders == null)
				{
					ReadFolderElements();
				}
				return _folders;
			}
		}

		public override IList<AbstractAssetViewModel> Files
		{
			get
			{
				if (_files == null)
				{
					ReadFolderElements();
				}
				return _files;
			}
		}

		/// <summary>
		/// True once the directory has been read and not refreshed since; AssetsViewModel relies on
		/// it to skip unread folders.
		/// </summary>
		public bool IsExpanded => _files != null || _folders != null;

		public ICommand ViewInExplorerCommand => _viewInExplorerCommand ?? (_viewInExplorerCommand = new RelayCommand(ViewInExplorer));

		private void ViewInExplorer()
		{
			Process.Start("explorer.exe", _directory);
		}

		protected virtual void ReadFolderElements()
		{
			_folders = new ObservableCollection<AbstractAssetViewModel>();
			_files = new ObservableCollection<AbstractAssetViewModel>();
			var parentDirectory = new DirectoryInfo(_directory);
			// A missing directory yields two empty lists rather than an error.
			if (parentDirectory.Exists)
			{
				try
				{
					foreach (var d in parentDirectory.GetDirectories())
					{
						if (DirectoryFilter(d))
						{
							// Subfolders are plain FolderViewModel instances, so filter overrides
							// in a subclass apply only at that subclass's own level.
							_folders.Add(new FolderViewModel(d.FullName, _fileViewModelFactory));
						}
					}
				}
				catch (UnauthorizedAccessException e)
				{
					// The error is added as an entry in the list, and files are still read below.
					_folders.Add(new ExceptionViewModel(e));
				}
				try
				{
					foreach (var file in parentDirectory.GetFiles())
					{
						if (FileFilter(file))
						{
							// The extension is matched case-insensitively, so Assets.PAK counts
							// too.
							if (string.Equals(file.Extension, ".pak", StringComparison.InvariantCultureIgnoreCase))
							{
								_folders.Add(new PakViewModel(file.FullName, _assetHandler));
							}
							else
							{
								_files.Add(_fileViewModelFactory.Create(file));
							}
						}
					}
				}
				catch (UnauthorizedAccessException e)
				{
					_files.Add(new ExceptionViewModel(e));
				}
			}
		}

		protected virtual bool FileFilter(FileInfo file)
		{
			return FilterByAttribute(file.Attributes);
		}

		protected virtual bool DirectoryFilter(DirectoryInfo directory)
		{
			return FilterByAttribute(directory.Attributes);
		}

		private bool FilterByAttribute(FileAttributes attributes)
		{
			// Example: Hidden | Archive fails the first test, so that entry is excluded; only
			// entries with neither bit pass.
			return (attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (attributes & FileAttributes.System) != FileAttributes.System;
		}

		public void Refresh()
		{
			_files = null;
			_folders = null;
			RaisePropertyChanged(() => Files);
			RaisePropertyChanged(() => Folders);
		}
	}
}
