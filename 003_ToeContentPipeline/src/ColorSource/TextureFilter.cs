/*
 * Three texture sampling filters; Nearest is first, so it is the default value.
 */
namespace Toe.ContentPipeline.ColorSource
{
  public enum TextureFilter
  {
    Nearest, Linear, Anisotropic
  }
}
