/*
 * Scene graph node holding mesh, occluder, light and camera references, child nodes, a position,
 * rotation and scale with a read-only model matrix, an optional animation and string attributes.
 */
namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  using Toe.ContentPipeline.Animation;

  public interface INode : ISceneItem, INodeContainer
  {
    IList<MeshReference> Meshes { get; }

    IList<OccluderReference> Occluders { get; }

    IList<LightReference> Lights { get; }

    IList<CameraReference> Cameras { get; }

    /// <summary>
    /// Read-only here; the settable transform parts are Position, Rotation and Scale.
    /// </summary>
    Matrix4 ModelMatrix { get; }

    INodeSkin NodeSkin { get; }

    Vector3 Position { get; set; }

    Quaternion Rotation { get; set; }

    Vector3 Scale { get; set; }

    IAnimation Animation { get; set; }

    IDictionary<string, string> Attributes { get; }
  }
}
