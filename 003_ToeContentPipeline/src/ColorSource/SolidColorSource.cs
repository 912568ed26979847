namespace Toe.ContentPipeline.ColorSource {
    using ContentPipeline;

    using Toe.Math;

    /// <summary>
    /// Defines a color source from a solid color
    /// </summary>
    public class SolidColorSource : IColorSource {
        /// <summary>
        /// The solid color definition.
        /// </summary>
        private Vector4 color;

        /// <summary>
        /// Gets or sets the solid color definition.
        /// </summary>
        public Vector4 Color {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// A solid color source is a color.
        /// </summary>
        public bool IsColor {
            get { return true; }
        }

        /// <summary>
        /// A solid color source is not an image.
        /// </summary>
        public bool IsImage {
            get { return false; }
        }

        /// <summary>
        /// Type of color
        /// </summary>
        public ColorSourceType Type {
            get { return ColorSourceType.SolidColor; }
        }

        /// <summary>
        /// Get solid color
        /// </summary>
        public Vector4 GetColor() {
            // The stored value is returned unchanged; only GetImageRawData converts it to bytes.
            return color;
        }

        /// <summary>
        /// There are no image file when color is solid 
        /// </summary>
        public string GetImagePath() {
            // A solid colour has no file, so callers must check IsImage first.
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// We return the color as four bytes
        /// </summary>
        public byte[] GetImageRawData() {
            // Bytes come out in X, Y, Z, W order, each component scaled and clamped by
            // ScaleAndClamp, giving a one-pixel image of the colour.
            return new [] { 
                color.X.ScaleAndClamp(),
                color.Y.ScaleAndClamp(),
                color.Z.ScaleAndClamp(),
                color.W.ScaleAndClamp()
            };
        }
    }
}
