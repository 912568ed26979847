/*
 * Writes a scene to an already open stream, with the file name passed alongside.
 */
namespace Toe.ContentPipeline
{
  using System.IO;

  public interface ISceneWriter
  {
    void Write(Stream fileStream, string fileName, IScene scene);
  }
}
