namespace Toe.ContentPipeline
{
  using System;

  /// <summary>
  /// Receives a file byte by byte, followed by either an error or completion.
  /// </summary>
  public interface IBinaryStreamReader
  {
    void OnNext(byte data);

    void OnError(Exception exception);

    void OnCompleted();
  }
}
