/*
 * Picks a file format for loading or saving a path by asking each registered format in turn. It
 * returns the first format that accepts the path, or null when none does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline
{
    public class FileFormatCollection
    {
        private readonly IFileFormat[] _fileFormats;

        public FileFormatCollection(IEnumerable<IFileFormat> fileFormats)
        {
            // The formats are copied to an array once, so later changes to the passed sequence
            // don't affect selection, and registration order sets priority.
            this._fileFormats = fileFormats.ToArray();
        }

        public IEnumerable<IFileFormat> FileFormats => this._fileFormats;

        public IFileFormat SelectFormat(String file)
        {
            foreach (var format in this._fileFormats)
            {
                if (format.CanLoadFrom(file))
                {
                    return format;
                }
            }

            return null;
        }

        public IFileFormat SelectSaveFormat(String file)
        {
            foreach (var format in this._fileFormats)
            {
                if (format.CanSaveAs(file))
                {
                    return format;
                }
            }

            return null;
        }
    }
}
