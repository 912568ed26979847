/*
 * Lets a tree builder get bounds for any item type and split items by a plane.
 */
namespace Toe.ContentPipeline.Trees
{
  using System.Collections.Generic;

  public interface ITreeAdapter<T>
  {
    BoundingBox3 GetBoundingBox(T item);

    ISplitResult<T> Split(IEnumerable<T> items, ref Plane3 plane);
  }
}
