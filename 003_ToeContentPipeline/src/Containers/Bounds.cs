using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Box and bounding sphere of a set of points, as meshes and submeshes cache them.
    /// </summary>
    internal class Bounds
    {
        public Bounds(IList<Vector3> points)
        {
            Box = new BoundingBox3(points);
            SphereCenter = Box.IsEmpty ? Vector3.Zero : Box.Center;
            var center = SphereCenter;
            SphereR = points.Count == 0 ? 0 : points.Max(a => (a - center).Length);
        }

        public BoundingBox3 Box { get; }

        public Vector3 SphereCenter { get; }

        public float SphereR { get; }
    }
}
