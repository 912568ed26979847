/*
 * Shows a package file as a folder tree, built lazily on first access to Folders or Files. The
 * header and the entry table are read in one pass. Each entry's slash-separated name is walked
 * from this root, creating PakFolderViewModel nodes as needed. A PakFileViewModel holding the
 * entry's location, size and checksum is then added to the last folder.
 */
namespace UrhoSharpEditor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;

    public class PakViewModel : AbstractAssetViewModel
    {
        private readonly string _pakFile;
        private readonly AssetHandler _assetHandler;
        private IList<AbstractAssetViewModel> _files;
        private IList<AbstractAssetViewModel> _folders;

        public PakViewModel(string pakFile, AssetHandler assetHandler)
        {
            _pakFile = pakFile;
            _assetHandler = assetHandler;
            Name = Path.GetFileName(pakFile);
        }

        public override string Name { get; }

        /// <summary>
        /// Both getters share one read: whichever runs first fills both lists, and the non-null
        /// check keeps later calls from rereading the file.
        /// </summary>
        public override IList<AbstractAssetViewModel> Folders
        {
            get
            {
                if (_folders != null)
                {
                    return _folders;
                }

                ReadFolderElements();
                return _folders;
            }
        }
        public override IList<AbstractAssetViewModel> Files
        {
            get
            {
                if (_files != null)
                {
                    return _files;
                }

                ReadFolderElements();
                return _files;
            }
        }

        /// <summary>
        /// Both lists are assigned before reading, which also stops the root's own getters, called
        /// from ReadElement, from starting a nested read. A wrong signature leaves them empty. A
        /// truncated or unreadable file ends in the catch, keeping the entries added so far.
        /// </summary>
        private void ReadFolderElements()
        {
            _folders = new ObservableCollection<AbstractAssetViewModel>();
            _files = new ObservableCollection<AbstractAssetViewModel>();

            try
            {
                using (var file = File.Open(_pakFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var reader = new BinaryReader(file))
                    {
                        var signature = reader.ReadInt32();
                        var isCompressed = false;
                        if (signature != 0x4B415055)
                        {
                            return;
                        }

                        var elementCount = reader.ReadInt32();
                        // The third header value is read only to move past it to the first entry.
                        reader.ReadInt32();
                        for (var i = 0; i < elementCount; i++)
                        {
                            ReadElement(reader, isCompressed);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void ReadElement(BinaryReader reader, bool isCompressed)
        {
            var name = reader.ReadStringSZ();
            var location = reader.ReadInt32();
            var size = reader.ReadInt32();
            var checksum = reader.ReadInt32();

            var segments = name.Split('/');
            var currentFolder = this as AbstractAssetViewModel;
            // For "Textures/UI/Button.png" the loop visits Textures and then UI, reusing a folder
            // whose Name matches exactly and creating it otherwise; Button.png is then added as a
            // file. A name without a slash goes straight into the root's Files.
            for (var i = 0; i < segments.Length - 1; i++)
            {
                currentFolder = currentFolder.Folders.FirstOrDefault(a => a.Name == segments[i]) ??
                                CreateSubfolder(_pakFile, currentFolder, segments[i]);
            }
            currentFolder.Files.Add(new PakFileViewModel(_pakFile, segments[segments.Length - 1], location, size, checksum, isCompressed));
        }

        private AbstractAssetViewModel CreateSubfolder(string pakFile, AbstractAssetViewModel parent, string segment)
        {
            var folder = new PakFolderViewModel(pakFile, segment);
            parent.Folders.Add(folder);
            return folder;
        }
    }
}
