/*
 * Keyed vertex streams: enumerate keys, test for one, fetch a stream or a typed list view, and
 * read Count.
 */
namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  public interface IVertexStreamSource
  {
    int Count { get; }

    IMeshStream GetStream(StreamKey key);

    IList<T> GetStreamReader<T>(StreamKey key);

    IEnumerable<StreamKey> GetStreams();

    bool HasStream(StreamKey key);
  }
}
