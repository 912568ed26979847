/*
 * Returns ArrayMeshStream<T>.Empty as the empty mesh stream for element type T.
 */
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline
{
    public static class MeshStream
    {
        public static IMeshStream<T> Empty<T>()
        {
            return ArrayMeshStream<T>.Empty;
        }
    }
}
