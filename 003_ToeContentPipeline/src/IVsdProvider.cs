/*
 * Exposes a level mesh and a camera position and yields the submeshes counted as visible.
 */
namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  public interface IVsdProvider
  {
    IEnumerable<ISubMesh> GetVisibleSubMeshes();

    Vector3 CameraPosition { get; set; }

    IMesh Level { get; }
  }
}
