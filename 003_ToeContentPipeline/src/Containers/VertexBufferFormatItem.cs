namespace Toe.ContentPipeline.Containers {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes where a mesh stream is placed inside a vertex buffer.
    /// </summary>
    public class VertexBufferFormatItem {
        /// <summary>
        /// Key of the stream.
        /// </summary>
        public StreamKey Key { get; set; }

        /// <summary>
        /// Offset of the stream, in components.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Number of components per set of the stream.
        /// </summary>
        public int Components { get; set; }

        /// <summary>
        /// Enumerates the streams of the mesh with their component count and offset.
        /// </summary>
        public static IEnumerable<VertexBufferFormatItem> ExtractItems(IMesh mesh) {
            // Offsets are the running sum of earlier streams' component counts, so they follow the
            // order GetStreams returns; reordering streams shifts every later offset.
            var keys = mesh.GetStreams();
            var offset = 0;
            foreach (var streamKey in keys) {
                var stream = mesh.GetStream(streamKey);
                if (stream == null) {
                    // A key listed by the mesh with no stream behind it stops the enumeration;
                    // items already yielded stay with the caller.
                    throw new FormatException("Can't find stream " + streamKey);
                }
                int comp = stream.MetaInfo.ComponentsPerSet;
                yield return new VertexBufferFormatItem {
                   Key = streamKey, Components = comp, Offset= offset                    
                };
                // With streams of 3, 3 and 2 components, offsets come out as 0, 3 and 6.
                offset += comp;
            }
        }
    }
}
