/*
 * A not-implemented error whose message always ends with a pointer to the project's source code;
 * the parameterless form supplies a generic message first.
 */
using System;

namespace Toe.ContentPipeline
{
    public class NotImplementedContentPipelineException : NotImplementedException
    {
        public NotImplementedContentPipelineException() : this("This functionality is not yet implemented.")
        {
        }

        public NotImplementedContentPipelineException(string message) : base(
            message + " (You can implement it using the source code from: " +
            "https://source.example/project/src)")
        {
        }
    }
}
