using System.Collections.Generic;

namespace Toe
{
    /// <summary>
    /// Axis-aligned box. A box built from no points has Min above Max and is empty.
    /// </summary>
    public struct BoundingBox3
    {
        public Vector3 Min;

        public Vector3 Max;

        public BoundingBox3(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        public BoundingBox3(IEnumerable<Vector3> points)
        {
            Min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            foreach (var point in points)
            {
                Min = new Vector3(System.Math.Min(Min.X, point.X), System.Math.Min(Min.Y, point.Y), System.Math.Min(Min.Z, point.Z));
                Max = new Vector3(System.Math.Max(Max.X, point.X), System.Math.Max(Max.Y, point.Y), System.Math.Max(Max.Z, point.Z));
            }
        }

        public bool IsEmpty => Min.X > Max.X || Min.Y > Max.Y || Min.Z > Max.Z;

        public Vector3 Center => (Min + Max) * 0.5f;

        public Vector3 Size => Max - Min;

        public float Volume => IsEmpty ? 0 : Size.X * Size.Y * Size.Z;

        /// <summary>
        /// Returns a new box grown by the margin on every side.
        /// </summary>
        public BoundingBox3 ExpandBy(Vector3 margin)
        {
            return new BoundingBox3(Min - margin, Max + margin);
        }

        /// <summary>
        /// True when the other box lies wholly inside this one.
        /// </summary>
        public bool Contains(ref BoundingBox3 other)
        {
            return Min.X <= other.Min.X && Min.Y <= other.Min.Y && Min.Z <= other.Min.Z &&
                   Max.X >= other.Max.X && Max.Y >= other.Max.Y && Max.Z >= other.Max.Z;
        }

        /// <summary>
        /// Writes the box covering this one and the other into result; result may be this box
        /// itself.
        /// </summary>
        public void Union(ref BoundingBox3 other, ref BoundingBox3 result)
        {
            var min = new Vector3(System.Math.Min(Min.X, other.Min.X), System.Math.Min(Min.Y, other.Min.Y), System.Math.Min(Min.Z, other.Min.Z));
            var max = new Vector3(System.Math.Max(Max.X, other.Max.X), System.Math.Max(Max.Y, other.Max.Y), System.Math.Max(Max.Z, other.Max.Z));
            result.Min = min;
            result.Max = max;
        }
    }
}
