/*
 * Presents every format in a FileFormatCollection as one combined format named "All". Extensions
 * merges the extensions of each member format, and each Can check is true when at least one member
 * format answers true, so an empty collection reports false everywhere. It cannot read or write by
 * itself, because all three factory methods throw NotSupportedException. Actual loading or saving
 * has to go through a concrete format taken from FormatCollection.
 */
using System.Linq;

namespace Toe.ContentPipeline
{
    public class AllFileFormats : IFileFormat
    {
        private readonly FileFormatCollection _fileFormatCollection;

        public AllFileFormats(FileFormatCollection fileFormatCollection)
        {
            _fileFormatCollection = fileFormatCollection;
        }


        /// <summary>
        /// SelectMany keeps duplicates, so an extension claimed by two formats is listed twice.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> Extensions => 
            _fileFormatCollection.FileFormats.SelectMany(a => a.Extensions);
        public string Name => "All";
        public Mode PreferableReadMode => Mode.Reactive;

        public FileFormatCollection FormatCollection => _fileFormatCollection;

        public bool CanLoad() => _fileFormatCollection.FileFormats.Any(a => a.CanLoad());

        public bool CanLoadFrom(string fileName) =>
            _fileFormatCollection.FileFormats.Any(a => a.CanLoadFrom(fileName));

        public bool CanSave() => _fileFormatCollection.FileFormats.Any(a => a.CanSave());

        public bool CanSaveAs(string fileName) =>
            _fileFormatCollection.FileFormats.Any(a => a.CanSaveAs(fileName));

        public IReactiveReader CreateReactiveReader()
        {
            throw new System.NotSupportedException();
        }

        public IProactiveReader CreateProactiveReader()
        {
            throw new System.NotSupportedException();
        }

        public ISceneWriter CreateWriter()
        {
            throw new System.NotSupportedException();
        }
    }
}
