/*
 * Asset tree nodes for the contents of a .pak package. PakFileViewModel stands for one entry
 * stored at a byte offset and size inside the package, and reads that entry into memory.
 * PakFolderViewModel holds folder and file lists that start empty and that callers add to. Both
 * View in Explorer commands select the .pak file itself.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace UrhoSharpEditor.ViewModel
{
	internal class PakFileViewModel : AbstractAssetViewModel, IFileViewModel
	{
		private readonly int _checksum;
		private readonly bool _isCompressed;
		private readonly int _offset;
		private readonly string _pakFile;
		private readonly int _size;
		private ICommand _viewInExplorerCommand;

		public PakFileViewModel(string pakFile, string name, int offset, int size, int checksum,
			bool isCompressed)
		{
			_pakFile = pakFile;
			Name = name;
			_offset = offset;
			_size = size;
			_checksum = checksum;
			_isCompressed = isCompressed;
		}

		public override string Name { get; }

		public ICommand ViewInExplorerCommand =>
			_viewInExplorerCommand ?? (_viewInExplorerCommand = new RelayCommand(ViewInExplorer));

		public long Size => _size;

		public Stream OpenFile()
		{
			// The package is closed before returning, so the caller gets an independent
			// MemoryStream. Example: offset 1024 and size 300 copy bytes 1024 to 1323, and a
			// package that ends early gives fewer bytes.
			using (var stream = File.Open(_pakFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				stream.Seek(_offset, SeekOrigin.Begin);
				using (var reader = new BinaryReader(stream))
				{
					return new MemoryStream(reader.ReadBytes(_size));
				}
			}
		}

		private void ViewInExplorer()
		{
			Process.Start("explorer.exe", $"/select, {_pakFile}");
		}
	}

	public class PakFolderViewModel : AbstractAssetViewModel
	{
		private readonly string _pakFile;
		private ICommand _viewInExplorerCommand;

		public override IList<AbstractAssetViewModel> Folders { get; } = new List<AbstractAssetViewModel>();
		public override IList<AbstractAssetViewModel> Files { get; } = new List<AbstractAssetViewModel>();

		public ICommand ViewInExplorerCommand =>
			_viewInExplorerCommand ?? (_viewInExplorerCommand = new RelayCommand(ViewInExplorer));

		private void ViewInExplorer()
		{
			Process.Start("explorer.exe", $"/select, {_pakFile}");
		}

		public PakFolderViewModel(string pakFile, string name)
		{
			_pakFile = pakFile;
			Name = name;
		}

		public override string Name { get; }
	}
}
