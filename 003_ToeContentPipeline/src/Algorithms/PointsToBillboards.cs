/*
 * Turns each distinct position used by a submesh into a square of two triangles in the XY plane,
 * centred on the point with half-size _defaultRadius. Non-position vertex streams are cloned
 * whole, and position data is rebuilt with four corners per point. Every submesh becomes a
 * triangle submesh with fresh index streams, and each attribute index is repeated six times so all
 * streams stay aligned with the six corner indices. The "pointstobillboards=" argument sets the
 * radius before running.
 */
using System;
using System.Collections.Generic;
using Toe.ContentPipeline.Algorithms;
using Toe.ContentPipeline.Containers;
using System.Linq;

namespace Toe.ContentPipeline.Algorithms
{
    public class PointsToBillboards : MeshRemappingPlugin, IPlugin
    {
        /// <summary>
        /// Half the side of each square; 0.01 gives squares 0.02 wide. A parsed value stays on the
        /// instance for later runs.
        /// </summary>
        float _defaultRadius = 0.01f;

        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("pointstobillboards=", ApplyWithRadius);
            }
        }

        public PointsToBillboards()
        {
        }

        public IScene ApplyWithRadius(string r, IScene scene)
        {
            // An empty or whitespace argument keeps the current radius.
            if (!r.IsNullOrWhiteSpace())
            {
                // Invariant culture makes "0.05" parse with a dot decimal in every locale; text
                // that is not a number makes float.Parse throw.
                _defaultRadius = float.Parse(r, System.Globalization.CultureInfo.InvariantCulture);
            }
            return Apply(scene);
        }

        public override IEnumerable<IMesh> ApplyToMesh(IMesh geometry)
        {
            var newMesh = new SeparateStreamsMesh();
            newMesh.CopyBaseFieldsFrom(geometry);
            var streamKeys = geometry.GetStreams().ToList();
            {
                var positionStreamInfo = geometry.GetStream(StreamKey.Position);
                // Starts empty and receives four corners per point; the value returned by Add is
                // used as the new corner's index.
                var newPositionStream = new DictionaryMeshStream<Vector3>(positionStreamInfo.ConverterFactory);
                var positionReader = positionStreamInfo.GetReader<Vector3>();
                foreach (var key in streamKeys)
                {
                    if (key != StreamKey.Position)
                    {
                        // Cloned streams keep their original layout, so attribute indices read
                        // from the old submesh still point at the right values.
                        newMesh.SetStream(key, geometry.GetStream(key).Clone());
                    }
                    else
                    {
                        newMesh.SetStream(key, newPositionStream);
                    }
                }
                foreach (var submesh in geometry.Submeshes)
                {
                    // Every submesh becomes a triangle list, whatever its source type was.
                    var newSubmesh = newMesh.CreateSubmesh(VertexSourceType.Triangles);
                    newSubmesh.CopyBaseFieldsFrom(submesh);
                    // MakeSubmeshStream registers an empty list on the new submesh and returns it
                    // as the writer, so writing to it fills the submesh.
                    var indexStreams = submesh.GetIndexKeys()
                        .Select(k => Pair.Create(k, submesh.GetIndexReader(k), MakeSubmeshStream(newSubmesh, k)))
                        .ToList();
                    // First throws if a submesh has no position index stream.
                    var positionKeyIndex = indexStreams.Select((v, i) => Pair.Create(v.Key, i)).First(a => a.Key == StreamKey.Position).Index;
                    var vertexMap = new Dictionary<int, int>();
                    for (var i = 0; i < indexStreams[positionKeyIndex].Reader.Count; i++)
                    {
                        var v = indexStreams[positionKeyIndex].Reader[i];
                        // Each position value maps to the last corner that uses it, so a point
                        // shared by several corners yields one square, taking its other attributes
                        // from that last corner; position indices [5,7,5] give {5→2, 7→1}.
                        vertexMap[v] = i;
                    }
                    foreach (var kv in vertexMap)
                    {
                        var originalVertex = kv.Value;
                        // create points at v
                        foreach (var indexStream in indexStreams)
                        {
                            if (indexStream.Key == StreamKey.Position)
                            {
                                // add new vertices
                                var basePoint = positionReader[indexStream.Reader[originalVertex]];
                                var newV0 = newPositionStream.Add(basePoint + new Vector3(-_defaultRadius, -_defaultRadius, 0));
                                var newV1 = newPositionStream.Add(basePoint + new Vector3(_defaultRadius, -_defaultRadius, 0));
                                var newV2 = newPositionStream.Add(basePoint + new Vector3(-_defaultRadius, _defaultRadius, 0));
                                var newV3 = newPositionStream.Add(basePoint + new Vector3(_defaultRadius, _defaultRadius, 0));

                                // assume only triangle lists being used
                                indexStream.Writer.Add(newV0);
                                indexStream.Writer.Add(newV1);
                                indexStream.Writer.Add(newV3);
                                indexStream.Writer.Add(newV0);
                                indexStream.Writer.Add(newV3);
                                indexStream.Writer.Add(newV2);
                            }
                            else
                            {
                                // replicate attribute
                                var attribute = indexStream.Reader[originalVertex];
                                indexStream.Writer.Add(attribute);
                                indexStream.Writer.Add(attribute);
                                indexStream.Writer.Add(attribute);
                                indexStream.Writer.Add(attribute);
                                indexStream.Writer.Add(attribute);
                                indexStream.Writer.Add(attribute);
                            }
                        }
                    }
                }
            }
            yield return newMesh;
        }

        /// <summary>
        /// The list is attached to the submesh before any index is written, so later Adds show up
        /// in the submesh.
        /// </summary>
        IList<int> MakeSubmeshStream(SeparateStreamsSubmesh submesh, StreamKey streamKey)
        {
            var result = new List<int>();
            submesh.SetIndexStream(streamKey, result);
            return result;
        }
    }
}
