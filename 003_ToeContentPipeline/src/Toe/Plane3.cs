namespace Toe
{
    /// <summary>
    /// Plane of the points p with Dot(Normal, p) + D = 0; the positive side is where Normal points.
    /// </summary>
    public struct Plane3
    {
        public Vector3 Normal;

        public float D;

        public Plane3(Vector3 normal, float d)
        {
            Normal = normal;
            D = d;
        }

        /// <summary>
        /// Signed distance, in units of the normal's length.
        /// </summary>
        public float GetDistance(Vector3 point)
        {
            return Vector3.Dot(Normal, point) + D;
        }

        /// <summary>
        /// True when the box lies wholly on the positive side, false when wholly on the negative
        /// side, null when the plane touches or cuts it.
        /// </summary>
        public bool? GetSide(BoundingBox3 box)
        {
            var center = GetDistance(box.Center);
            var halfSize = box.Size * 0.5f;
            var radius = System.Math.Abs(Normal.X) * halfSize.X + System.Math.Abs(Normal.Y) * halfSize.Y + System.Math.Abs(Normal.Z) * halfSize.Z;
            if (center - radius > 0)
            {
                return true;
            }

            if (center + radius < 0)
            {
                return false;
            }

            return null;
        }
    }
}
