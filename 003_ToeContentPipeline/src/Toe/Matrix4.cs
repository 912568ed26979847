/*
 * Row-major 4x4 float matrix with builders for scale, translation and rotation and a product
 * operator; the Vector3 and Vector4 transforms read its fields directly. A default Matrix4 is all
 * zeros, not identity, so each builder sets M44 = 1 itself.
 */
namespace Toe
{
    /// <summary>
    /// 4x4 float matrix for row vectors (v * M): the translation sits in row 4, and A * B applies A
    /// first, then B.
    /// </summary>
    public struct Matrix4
    {
        public float M11, M12, M13, M14;

        public float M21, M22, M23, M24;

        public float M31, M32, M33, M34;

        public float M41, M42, M43, M44;

        /// <summary>
        /// Diagonal matrix; every other field stays 0, so a zero component flattens that axis, and
        /// scale (2, 1, 1) doubles X only.
        /// </summary>
        public static Matrix4 CreateScale(Vector3 scale)
        {
            return new Matrix4 { M11 = scale.X, M22 = scale.Y, M33 = scale.Z, M44 = 1 };
        }

        /// <summary>
        /// Identity with the offset in row 4: under v * M the point (1, 2, 3) with translation (10,
        /// 0, 0) becomes (11, 2, 3), while Vector3.TransformVector skips that row.
        /// </summary>
        public static Matrix4 CreateTranslation(Vector3 translation)
        {
            return new Matrix4
            {
                M11 = 1, M22 = 1, M33 = 1, M44 = 1,
                M41 = translation.X, M42 = translation.Y, M43 = translation.Z
            };
        }

        /// <summary>
        /// Rotation in row-vector form, the transpose of the column-vector matrix; the formula
        /// assumes a unit quaternion, and other lengths give a matrix that is not a pure rotation.
        /// Identity (0, 0, 0, 1) gives the identity matrix.
        /// </summary>
        public static Matrix4 CreateFromQuaternion(Quaternion rotation)
        {
            float x = rotation.X, y = rotation.Y, z = rotation.Z, w = rotation.W;
            return new Matrix4
            {
                M11 = 1 - 2 * (y * y + z * z), M12 = 2 * (x * y + z * w), M13 = 2 * (x * z - y * w),
                M21 = 2 * (x * y - z * w), M22 = 1 - 2 * (x * x + z * z), M23 = 2 * (y * z + x * w),
                M31 = 2 * (x * z + y * w), M32 = 2 * (y * z - x * w), M33 = 1 - 2 * (x * x + y * y),
                M44 = 1
            };
        }

        /// <summary>
        /// Entry ij is row i of a dotted with column j of b. With row vectors v * (a * b) equals (v
        /// * a) * b, so scale * rotation * translation scales first and moves last.
        /// </summary>
        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            return new Matrix4
            {
                M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41,
                M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42,
                M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43,
                M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44,
                M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41,
                M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42,
                M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43,
                M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44,
                M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41,
                M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42,
                M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43,
                M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44,
                M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41,
                M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42,
                M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43,
                M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44
            };
        }
    }
}
