/*
 * Joins the mesh stream contract with a non-generic IList, so one object serves both roles.
 */
namespace Toe.ContentPipeline.Containers
{
  public interface IDictionaryMeshStream : IMeshStream, System.Collections.IList
  {
    /// <summary>
    /// Redeclared with new so a call to Add on this interface resolves to a single member.
    /// </summary>
    new int Add(object value);
  }
}
