/*
 * Builds FileViewModel instances that all share the asset handler, view registry and lazily
 * resolved main window supplied once at construction, so folder view models only pass in a
 * FileInfo.
 */
using System;
using System.IO;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.ViewModel
{
	public class FileViewModelFactory
	{
		private readonly Lazy<View.MainWindow> _mainWindow;
		private readonly AssetHandler _assetHandler;
		private readonly IDocumentViewRegistry _viewRegistry;

		public FileViewModelFactory(AssetHandler assetHandler, IDocumentViewRegistry viewRegistry,
			Lazy<View.MainWindow> mainWindow)
		{
			_assetHandler = assetHandler;
			_viewRegistry = viewRegistry;
			_mainWindow = mainWindow;
		}

		public FileViewModel Create(FileInfo fileInfo)
		{
			return new FileViewModel(fileInfo, _assetHandler, _viewRegistry, _mainWindow);
		}
	}
}
