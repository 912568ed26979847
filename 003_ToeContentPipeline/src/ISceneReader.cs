/*
 * Observer-style sink that takes scene items one at a time, then an error or a completion call.
 */
namespace Toe.ContentPipeline
{
  using System;

  public interface ISceneReader
  {
    void OnNext(ISceneItem Token);

    void OnError(Exception exception);

    void OnCompleted();
  }
}
