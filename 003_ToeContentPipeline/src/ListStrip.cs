using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline
{
    public static class ListStrip
    {
        /// <summary>
        /// Flattens faces into a triangle list index buffer: A, B, C of each face in turn.
        /// </summary>
        public static IList<int> ToTriangles(IEnumerable<FaceIndices> faces)
        {
            return faces.SelectMany(a => a.Indices).ToList();
        }
    }
}
