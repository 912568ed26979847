/*
 * Binary stream reader that raises an event for each scene item and must be disposed.
 */
namespace Toe.ContentPipeline
{
  using System;

  public interface IReactiveReader : IBinaryStreamReader, IDisposable
  {
    event EventHandler<SceneItemEventArgs> SceneItem;
  }
}
