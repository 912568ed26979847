namespace Toe.ContentPipeline.ColorSource {
    using System;

    using Toe.Math;

    /// <summary>
    /// Color source defined by a function.
    /// </summary>
    public class FunctionColorSource : IColorSource {
        /// <summary>
        /// A function is not a single color.
        /// </summary>
        public bool IsColor {
            // Callers use IsColor and IsImage to pick between GetColor and the image getters.
            get { return false; }
        }

        /// <summary>
        /// Functions do not point to a single image so they do not contain images
        /// </summary>
        public bool IsImage {
            get { return false; }
        }

        /// <summary>
        /// Type of color
        /// </summary>
        public ColorSourceType Type {
            get { return ColorSourceType.Function; }
        }

        /// <summary>
        /// Returns white.
        /// </summary>
        public Vector4 GetColor() {
            // White is the neutral value, so multiplying by it leaves other inputs unchanged.
            return new Vector4(1f, 1f, 1f, 1f);
        }

        /// <summary>
        /// Functions do not point to a single image so they do not contain images
        /// </summary>
        public string GetImagePath() {
            // Same exception as a solid colour source, so callers can treat both alike when no
            // path exists.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Functions provide no raw image data.
        /// </summary>
        public byte[] GetImageRawData() {
            // Unlike GetImagePath, this throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
