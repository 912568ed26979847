/*
 * File helper contract for joining paths, taking names apart, checking existence, and whole-file
 * reads and writes of text or bytes.
 */
namespace Toe.ContentPipeline
{
  public interface IFileSystem
  {
    /// <summary>
    /// Takes any number of segments and joins them into one path.
    /// </summary>
    string CombinePath(params string[] segments);

    void WriteAllBytes(string fileName, byte[] data);

    void WriteAllText(string fileName, string text);

    string GetFileName(string path);

    string GetFileNameWithoutExtension(string fileName);

    bool FileExists(string path);

    string ReadAllText(string path);
  }
}
