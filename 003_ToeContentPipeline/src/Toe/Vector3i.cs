namespace Toe
{
    /// <summary>
    /// Three-component integer vector, used for grid cell indices and counts.
    /// </summary>
    public struct Vector3i
    {
        public int X;

        public int Y;

        public int Z;

        public Vector3i(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
