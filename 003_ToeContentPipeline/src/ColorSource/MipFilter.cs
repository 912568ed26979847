/*
 * Three mip filtering choices; None is first, so it is the default value.
 */
namespace Toe.ContentPipeline.ColorSource
{
  public enum MipFilter
  {
    None, Nearest, Linear
  }
}
