namespace Toe.ContentPipeline
{
  using System.IO;

  /// <summary>
  /// Provides file operations
  /// </summary>
  public interface IContentFileSystem
  {
    /// <summary>
    /// Merges two paths
    /// </summary>
    /// <param name="parent">is the parent folder</param>
    /// <param name="child">is the child path / file name</param>
    /// <returns>the combined path</returns>
    string CombinePath(string parent, string child);

    /// <summary>
    /// Opens a file for reading
    /// </summary>
    /// <param name="path">specifies the path of the file</param>
    /// <returns>a stream object to the file</returns>
    Stream OpenRead(string path);

    /// <summary>
    /// Determines whether a file exists or not
    /// </summary>
    /// <param name="path">is the path of the file</param>
    /// <returns>true if the file exists</returns>
    bool FileExisits(string path);

    /// <summary>
    /// Provides the current directory for executables
    /// </summary>
    /// <returns>the path to the current directory</returns>
    string GetCurrentDirectory();

    /// <summary>
    /// Opens a file for writing
    /// </summary>
    /// <param name="fileName">is the name of the file to be opened</param>
    /// <returns>a writeable stream object</returns>
    Stream OpenWrite(string fileName);
  }
}
