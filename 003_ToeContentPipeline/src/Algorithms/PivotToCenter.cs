/*
 * Moves each mesh's positions so its bounding box center becomes the local origin, records that
 * shift per mesh, and adds it back to the position of nodes that use the mesh, so the world
 * placement is unchanged. The shared _offsetMap links the two steps: UpdateNode only finds an
 * offset for a mesh that ApplyToMesh has already processed. Example: an offset of (1,2,3) turns a
 * vertex at (2,4,6) into (1,2,3), and the node's position gains (1,2,3).
 */
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    public class PivotToCenter : MeshRemappingPlugin, IPlugin
    {
        /// <summary>
        /// Written by ApplyToMesh and read by UpdateNode and both lookup methods; entries are never
        /// removed, and processing a mesh again overwrites its offset.
        /// </summary>
        Dictionary<IMesh, Vector3> _offsetMap = new Dictionary<IMesh, Vector3>();

        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("pivottocenter", Apply);
            }
        }

        public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh)
        {
            var positionStream = mesh.GetStream(StreamKey.Position);
            var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
            var offset = mesh.BoundingBox.Center;
            // The new stream keeps the original converter factory, so only the values change, not
            // how they are converted.
            mesh.SetStream(StreamKey.Position, new ListMeshStream<Vector3>(positions.Select(a => a - offset),
                positionStream.ConverterFactory, null));
            _offsetMap[mesh] = offset;
            yield return mesh;
        }

        protected override void UpdateNode(Node newNode)
        {
            // Only the first mesh on a node is considered; a node with no meshes yields null,
            // which TryGetOffsetForMesh rejects.
            var mesh = newNode.Meshes.FirstOrDefault()?.Mesh;
            Vector3 offset;
            if (TryGetOffsetForMesh(mesh, out offset))
            {
                // Adding the offset back compensates the subtraction made in ApplyToMesh.
                newNode.Position += offset;
            }
            base.UpdateNode(newNode);
        }

        public bool TryGetOffsetForMesh(IMesh mesh, out Vector3 offset)
        {
            offset = Vector3.Zero;
            if (mesh == null)
            {
                return false;
            }
            return _offsetMap.TryGetValue(mesh, out offset);
        }

        public Vector3 GetOffsetForMesh(IMesh mesh)
        {
            // Unlike TryGetOffsetForMesh, this returns zero instead of false for a null or
            // unprocessed mesh, so the two cases cannot be told apart.
            var offset = Vector3.Zero;
            if (mesh != null)
            {
                _offsetMap.TryGetValue(mesh, out offset);
            }
            return offset;
        }
    }
}
