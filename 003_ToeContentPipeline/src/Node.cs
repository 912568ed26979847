/*
 * A scene-graph node holding meshes, occluders, lights, cameras, child nodes, a material skin,
 * string attributes, an animation and a transform built from scale, rotation and position.
 */
using System.Collections.Generic;

namespace Toe.ContentPipeline
{
    public class Node : SceneItem, INode
    {
        public Node()
        {
            Meshes = new List<MeshReference>();
            Occluders = new List<OccluderReference>();
            Lights = new List<LightReference>();
            Cameras = new List<CameraReference>();
        }

        /// <summary>
        /// Copies meshes, occluders, scale, rotation, position and animation from other. The
        /// reference objects are shared, not cloned. Lights, cameras, child nodes, skin and
        /// attributes start empty.
        /// </summary>
        public Node(INode other) : this()
        {
            foreach (var e in other.Meshes)
            {
                this.Meshes.Add(e);
            }

            foreach (var e in other.Occluders)
            {
                this.Occluders.Add(e);
            }

            this.Scale = other.Scale;
            this.Rotation = other.Rotation;
            this.Position = other.Position;
            this.Animation = other.Animation;
        }

        public IList<MeshReference> Meshes { get; }

        public IList<OccluderReference> Occluders { get; }

        public IList<LightReference> Lights { get; }

        public IList<CameraReference> Cameras { get; }

        public INodeSkin NodeSkin { get; } = new NodeSkin();

        public IList<INode> Nodes { get; } = new List<INode>();

        public Vector3 Position { get; set; } = Vector3.Zero;

        public Quaternion Rotation { get; set; } = Quaternion.Identity;

        public Vector3 Scale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// Multiplies scale, rotation and translation in that order; matrix products don't commute,
        /// so reordering changes the result. With the defaults of zero position, identity rotation
        /// and unit scale, the result is the identity matrix.
        /// </summary>
        public Matrix4 ModelMatrix =>
            Matrix4.CreateScale(this.Scale) *
            Matrix4.CreateFromQuaternion(this.Rotation) *
            Matrix4.CreateTranslation(this.Position);

        public IAnimation Animation { get; set; }

        public IDictionary<string, string> Attributes { get; } = new Dictionary<string, string>();
    }
}
