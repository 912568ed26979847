using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;
using Toe.ContentPipeline.Containers.FixedStreams.FixedStreamReaderWriter;

namespace Toe.ContentPipeline.Algorithms
{
    /// <summary>
    /// A plugin for flipping all faces in a scene.
    /// </summary>
    public class FlipFaces : VisitorPlugin, IPlugin
    {
        /// <summary>
        /// Exposes the single "flipfaces" switch, which runs the flip over the whole scene.
        /// </summary>
        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("flipfaces", this.FlipSceneFaces);
            }
        }

        /// <summary>
        /// Flip all sub meshes' faces recursively.
        /// </summary>
        /// <param name="arg">We don't expect any arguments.</param>
        /// <param name="scene">The root scene.</param>
        /// <returns>The modified scene.</returns>
        private IScene FlipSceneFaces(string arg, IScene scene)
        {
            return this.Apply(scene);
        }

        /// <summary>
        /// Flips faces in a mesh.
        /// </summary>
        /// <param name="geometry">The mesh to flip.</param>
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            // Only the two known mesh layouts are handled; any other mesh type throws rather than
            // passing through unchanged.
            if (geometry is SeparateStreamsMesh)
                return this.TransformSeparateStreamMesh((SeparateStreamsMesh)geometry);
            if (geometry is SingleStreamMesh)
                return this.TransformSingleStreamMesh((SingleStreamMesh)geometry);
            throw new NotImplementedContentPipelineException();
        }

        /// <summary>
        /// Flips faces within an interleaved stream mesh.
        /// </summary>
        /// <param name="geometry">An interleaved stream mesh.</param>
        private IEnumerable<IMesh> TransformSingleStreamMesh(SingleStreamMesh geometry)
        {
            // The flip happens in place on the same submeshes, and the mesh itself is returned as
            // the only result.
            foreach (SingleStreamSubmesh submesh in geometry.Submeshes)
            {
                switch (submesh.VertexSourceType)
                {
                    case VertexSourceType.Triangles:
                        // An interleaved submesh has one shared index stream, read here through
                        // the position key, so one flip covers every attribute.
                        var idxs = submesh.GetIndexReader(StreamKey.Position);
                        submesh.SetIndexStream(this.FlipTriangles(idxs));
                        break;
                    default:
                        // Strips and fans carry their winding implicitly, so swapping index
                        // triples would corrupt them instead of flipping them.
                        throw new NotImplementedContentPipelineException("Can't flip normals for " + submesh.VertexSourceType);
                }
            }
            // Because this is an iterator, nothing is flipped until the caller enumerates the
            // result.
            yield return geometry;
        }

        /// <summary>
        /// Flips faces within a separate stream mesh.
        /// </summary>
        /// <param name="geometry">A separate stream mesh.</param>
        private IEnumerable<IMesh> TransformSeparateStreamMesh(SeparateStreamsMesh geometry)
        {
            foreach (var submesh in geometry.Submeshes)
            {
                switch (submesh.VertexSourceType)
                {
                    case VertexSourceType.Triangles:
                        // The keys are copied first because SetIndexStream is called on the same
                        // submesh while the loop is running.
                        var keys = submesh.GetIndexKeys().ToList();
                        foreach (var streamKey in keys)
                        {
                            var idxs = submesh.GetIndexReader(streamKey);
                            // Every index stream is flipped the same way, so each corner keeps its
                            // normal, UV and other attributes.
                            submesh.SetIndexStream(streamKey, this.FlipTriangles(idxs));
                        }
                        break;
                    default:
                        throw new NotImplementedContentPipelineException("Can't flip normals for " + submesh.VertexSourceType);
                }
            }

            yield return geometry;
        }

        /// <summary>
        /// Flips all faces within a list of indices. BEWARE: This only works for triangles!
        /// </summary>
        /// <param name="indices">Indices</param>
        /// <returns>Flipped indices</returns>
        private IList<int> FlipTriangles(IList<int> indices)
        {
            var result = new List<int>();
            // The count is taken as a multiple of three; a leftover one or two indices would read
            // past the end and throw.
            for (var i = 0; i < indices.Count; i += 3)
            {
                // Keeping the first corner and swapping the other two reverses the winding, e.g.
                // (0,1,2) becomes (0,2,1).
                result.Add(indices[i + 0]);
                result.Add(indices[i + 2]); // messy but works (assuming it really is triangles)
                result.Add(indices[i + 1]);
            }

            return result;
        }
    }
}
