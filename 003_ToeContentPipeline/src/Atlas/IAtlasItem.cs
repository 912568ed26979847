/*
 * Exposes an item's integer two-component size, its only member here.
 */
namespace Toe.ContentPipeline.Atlas
{
  public interface IAtlasItem
  {
    Vector2i Size { get; }
  }
}
