/*
 * Result of splitting items by a plane: the positive side, the negative side and the items left
 * unsplit.
 */
namespace Toe.ContentPipeline.Trees
{
  using System.Collections.Generic;

  public interface ISplitResult<T>
  {
    IEnumerable<T> GetPositiveValues();

    IEnumerable<T> GetNegativeValues();
   
    IEnumerable<T> GetUnsplitValues();
  }
}
