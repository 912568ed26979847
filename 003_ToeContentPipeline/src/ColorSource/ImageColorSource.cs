namespace Toe.ContentPipeline.ColorSource {
    using System;

    using Toe.Math;

    /// <summary>
    /// Define an image color source
    /// </summary>
    public class ImageColorSource : IColorSource {
        /// <summary>
        /// Gets or sets the image that will be used as color source.
        /// </summary>
        public IImage Image { get; set; }

        /// <summary>
        /// Gets the image magnification filter to use when using this color source.
        /// </summary>
        public TextureFilter MagFilter { get; set; } = TextureFilter.Linear;

        /// <summary>
        /// Gets the image minification filter to use when using this color source
        /// </summary>
        public TextureFilter MinFilter { get; set; } = TextureFilter.Linear;

        /// <summary>
        /// Gets the mipmapping filter in use when using this color source
        /// </summary>
        public MipFilter MipFilter { get; set; }

        /// <summary>
        /// Returns whether or not this color source is a color.
        /// </summary>
        public bool IsColor {
            // An image source never reports a single colour; IsImage is the flag to check.
            get { return false; }
        }

        /// <summary>
        /// Returns whether or not this color source is an image.
        /// </summary>
        public bool IsImage {
            get { return true; }
        }

        /// <summary>
        /// Type of color
        /// </summary>
        public ColorSourceType Type {
            // Must agree with IsImage returning true.
            get { return ColorSourceType.Image; }
        }

        /// <summary>
        /// Returns white, as an image has no single color.
        /// </summary>
        public Vector4 GetColor() {
            // White, so a caller that multiplies by GetColor leaves the image's texels unchanged.
            return new Vector4(1f, 1f, 1f, 1f);
        }

        /// <summary>
        /// Gets the path to the image file. (This is not the image data, this is the file path.)
        /// Use this only if the color source is an image.
        /// </summary>
        public string GetImagePath() {
            // Image must be set before this call; a null Image fails here.
            return Image.GetFilePath();
        }

        /// <summary>
        /// Returns the entire image raw data.
        /// </summary>
        public byte[] GetImageRawData() {
            // Image must be set before this call; a null Image fails here.
            return Image.GetRawData();
        }
    }
}
