/*
 * Reader that parses a whole stream and returns a scene; it must be disposed.
 */
namespace Toe.ContentPipeline
{
  using System;
  using System.IO;

  public interface IProactiveReader : IDisposable
  {
    IScene Read(Stream stream);
  }
}
