namespace Toe
{
  namespace ContentPipeline
  {
    /// <summary>
    /// A material color input that is either a constant color or an image; IsColor and IsImage tell
    /// which getter holds data.
    /// </summary>
    public interface IColorSource
    {
      bool IsColor { get; }
      bool IsImage { get; }
      ColorSourceType Type { get; }

      /// <summary>
      /// Gets the color of the material
      /// </summary>
      /// <returns>Color as RGBA - vector</returns>
      Vector4 GetColor();

      /// <summary>
      /// Gets the image path if the material is a image
      /// </summary>
      /// <returns>The image path, null/empty if the material is no image</returns>
      string GetImagePath();

      /// <summary>
      /// Gets the raw data of the image
      /// </summary>
      /// <returns>image data for embedding, null/empty if the material is no image</returns>
      byte[] GetImageRawData();
    }
  }
}
