/*
 * One file in the asset tree, exposing its name, full path, size and a read stream. Its default
 * command opens the file in an editor view when the view registry has a factory for it, and
 * otherwise shows it in Explorer. Both commands are created on first access and cached.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.ViewModel
{
	public class FileViewModel : AbstractAssetViewModel, IFileViewModel
	{
		private readonly AssetHandler _assetHandler;
		private readonly FileInfo _fileInfo;
		private readonly Lazy<View.MainWindow> _mainWindow;
		private readonly IDocumentViewRegistry _viewRegistry;
		private ICommand _defaultCommand;
		private ICommand _viewInExplorerCommand;

		public FileViewModel(FileInfo fileInfo, AssetHandler assetHandler, IDocumentViewRegistry viewRegistry, Lazy<View.MainWindow> mainWindow)
		{
			_fileInfo = fileInfo;
			_assetHandler = assetHandler;
			_viewRegistry = viewRegistry;
			_mainWindow = mainWindow;
			Name = Path.GetFileName(_fileInfo.Name);
		}

		public override string Name { get; }

		public ICommand DefaultCommand => _defaultCommand ?? (_defaultCommand = new RelayCommand(DefaultAction));

		public ICommand ViewInExplorerCommand => _viewInExplorerCommand ?? (_viewInExplorerCommand = new RelayCommand(ViewInExplorer));

		public string FullName => _fileInfo.FullName;

		public long Size => _fileInfo.Length;

		public Stream OpenFile()
		{
			// FileShare.ReadWrite lets the open succeed while another process holds the file for
			// writing; the caller disposes the stream.
			return File.Open(_fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		private void DefaultAction()
		{
			var context = new DocumentContext(_assetHandler.ProjectDocument.GetRelPath(_fileInfo.FullName));
			var factory = _viewRegistry.ResolveFactory(context);
			// A null factory means no editor handles this file type.
			if (factory != null)
			{
				_mainWindow.Value.OpenDocument(context, factory);
			}
			else
			{
				ViewInExplorer();
			}
		}

		private void ViewInExplorer()
		{
			// The /select, switch opens the containing folder with the file highlighted.
			Process.Start("explorer.exe", $"/select, {_fileInfo.FullName}");
		}
	}
}
