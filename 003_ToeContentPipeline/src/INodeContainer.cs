/*
 * Owns a mutable list of child nodes; both INode and IScene extend it.
 */
namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  public interface INodeContainer
  {
    IList<INode> Nodes { get; }
  }
}
