namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  /// <summary>
  /// A scene file format: what it can load and save, and the readers and writer for it.
  /// </summary>
  public interface IFileFormat
  {
    IEnumerable<string> Extensions { get; }

    string Name { get; }

    Mode PreferableReadMode { get; }

    bool CanLoad();

    bool CanLoadFrom(string fileName);

    bool CanSave();

    bool CanSaveAs(string fileName);

    IReactiveReader CreateReactiveReader();

    IProactiveReader CreateProactiveReader();

    ISceneWriter CreateWriter();
  }
}
