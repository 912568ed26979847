using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    /// <summary>
    /// A plugin for flipping normals in a scene.
    /// </summary>
    public class FlipNormals : VisitorPlugin, IPlugin
    {
        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                // Exposes the "flipnormals" switch for the whole scene.
                yield return new PluginArgument("flipnormals", this.FlipSceneNormals);
            }
        }

        /// <summary>
        /// Scans a scene's meshes and see to it that all normals are flipped.
        /// </summary>
        /// <param name="arg">arguments</param>
        /// <param name="scene">Scene</param>
        /// <returns>Scene with flipped normals</returns>
        private IScene FlipSceneNormals(string arg, IScene scene)
        {
            return this.Apply(scene);
        }

        /// <summary>
        /// Inverts all normals.
        /// </summary>
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            // Only the two known mesh layouts are supported; other mesh types throw.
            if (geometry is SeparateStreamsMesh)
                return this.TransformSeparateStreamMesh((SeparateStreamsMesh)geometry);
            if (geometry is SingleStreamMesh)
                return this.TransformSingleStreamMesh((SingleStreamMesh)geometry);
            throw new NotImplementedException();
        }

        /// <summary>
        /// Inverts all normals.
        /// </summary>
        /// <param name="geometry">The mesh</param>
        /// <returns>Modified mesh.</returns>
        private IEnumerable<IMesh> TransformSingleStreamMesh(SingleStreamMesh geometry)
        {
            // Meshes without a normal stream are returned unchanged.
            var normalStream = geometry.GetStream(StreamKey.Normal);
            if (normalStream != null)
            {
                // Each normal is negated, e.g. (0,0,1) becomes (0,0,-1); the results are
                // materialised so they are read before the stream is replaced.
                var normals = normalStream.GetReader<Vector3>().Select(a => -a).ToArray();
                // Reusing the source converter factory keeps the new stream converting the same
                // way as the one it replaces.
                geometry.SetStream(StreamKey.Normal, new ArrayMeshStream<Vector3>(normals, normalStream.ConverterFactory));
            }

            // The geometry is changed in place and only when this iterator is enumerated.
            yield return geometry;
        }

        /// <summary>
        /// Inverts all normals.
        /// </summary>
        /// <param name="geometry">The mesh</param>
        /// <returns>Modified mesh.</returns>
        private IEnumerable<IMesh> TransformSeparateStreamMesh(SeparateStreamsMesh geometry)
        {
            var normalStream = geometry.GetStream(StreamKey.Normal);
            if (normalStream != null)
            {
                // Same negation as the interleaved case; the per-submesh index streams are left as
                // they are.
                var normals = normalStream.GetReader<Vector3>().Select(a => -a).ToArray();
                geometry.SetStream(StreamKey.Normal, new ArrayMeshStream<Vector3>(normals, normalStream.ConverterFactory));
            }

            yield return geometry;
        }
    }
}
