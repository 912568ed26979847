/*
 * Scene image that can be reached either as a file path or as raw bytes.
 */
namespace Toe.ContentPipeline
{
  public interface IImage : ISceneItem
  {
    string GetFilePath();

    byte[] GetRawData();
  }
}
