/*
 * Wraps a parsing failure with the line, column and byte position where it happened, keeping the
 * original exception as the inner exception.
 */
using System;

namespace Toe.ContentPipeline
{
    public class ParsingException : Exception
    {
        public ParsingException(Exception exception, int line, int column, int filePosition)
            : base(string.Format("Error at line {0}, column {1} (stream position {2})", line, column, filePosition), exception)
        {

        }
    }
}
