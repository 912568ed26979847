/*
 * Drawing surface handed to debug-image callbacks: clear it to a color, then draw colored lines.
 */
namespace Toe.ContentPipeline
{
  public interface IDebugImage
  {
    void DrawLine(Vector2 from, Vector2 to, Vector4 color);

    void Clear(Vector4 vector4);
  }
}
