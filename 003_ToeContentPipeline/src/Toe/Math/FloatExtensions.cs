namespace Toe.Math
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Maps 0..1 to a byte 0..255, clamping values outside that range.
        /// </summary>
        public static byte ScaleAndClamp(this float value)
        {
            var scaled = value * 255.0f;
            if (scaled <= 0)
            {
                return 0;
            }

            if (scaled >= 255)
            {
                return 255;
            }

            return (byte)System.Math.Round(scaled);
        }
    }
}
