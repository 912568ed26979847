/*
 * Adds a smooth per-vertex normal stream to meshes that have none, either through the
 * "ensurenormals" command-line argument or through Apply directly. A mesh that already has a
 * Normal stream is returned unchanged. Otherwise each face's cross product is added into a PosMap
 * keyed by unique position, the sums are normalized, and each vertex reads back its normal through
 * its unique index. Separate-stream submeshes then index normals exactly as they index positions.
 */
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    public class NormalGenerator : VisitorPlugin, IPlugin
    {
        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                // The argument string passed to GenerateNormals is ignored; only the scene is
                // used.
                yield return new PluginArgument("ensurenormals", GenerateNormals);
            }
        }

        IScene GenerateNormals(string arg, IScene scene)
        {
            return Apply(scene);
        }

        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            // Skipping meshes that already have normals lets the plugin run repeatedly without
            // overwriting authored normals.
            if (geometry.GetStreams().Any(a => a == StreamKey.Normal))
            {
                yield return geometry;
            }
            else
            {
                // Face normals summed at each welded position give one smooth normal per position.
                var posMap = new AddOutlineSubMesh.PosMap(geometry.GetStreamReader<Vector3>(StreamKey.Position));
                foreach (var face in geometry.Submeshes.SelectMany(a => a.GetFaces(StreamKey.Position)))
                    foreach (var index in face.Indices)
                        posMap.AddNormal(index, Vector3.Cross(posMap.GetOriginalPos(face.B) - posMap.GetOriginalPos(face.A), posMap.GetOriginalPos(face.C) - posMap.GetOriginalPos(face.A)));
                // Normalization must come after every face has been added, or later faces would be
                // summed onto unit vectors.
                posMap.Normalize();
                // One normal per vertex 0..Count-1; vertices sharing a unique index get the same
                // normal.
                var normals = Enumerable.Range(0, geometry.Count).Select(a => posMap.Normals[posMap.GetUniqueIndex(a)]).ToArray();
                geometry.SetStream(StreamKey.Normal, new ArrayMeshStream<Vector3>(normals, geometry.GetStream(StreamKey.Position).ConverterFactory));
                foreach (var submesh in geometry.Submeshes.OfType<SeparateStreamsSubmesh>())
                    submesh.SetIndexStream(StreamKey.Normal, submesh.GetIndexStream(StreamKey.Position).ToArray());
                yield return geometry;
            }            
        }
    }
}
