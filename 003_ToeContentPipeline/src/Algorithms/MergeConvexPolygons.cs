using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;
using Toe.ContentPipeline.Containers.FixedStreams.FixedStreamReaderWriter;

namespace Toe.ContentPipeline.Algorithms
{
    /// <summary>
    /// A plugin for merging triangles together if they form a convex polygon.
    /// </summary>
    public class MergeConvexPolygons : MeshRemappingPlugin, IPlugin
    {
        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("mergeconvexpolygons", this.Apply);
            }
        }

        public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh)
        {
            var res = new SeparateStreamsMesh { Name = mesh.Name, Id = mesh.Id };
            var resStreams = StreamConversionCollection.PrepareDictionaries(mesh, res);
            var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
            foreach (var submesh in mesh.Submeshes)
            {
                switch (submesh.VertexSourceType)
                {
                    case VertexSourceType.Triangles:
                    case VertexSourceType.TriangleStrip:
                    case VertexSourceType.TriangleFan:
                        // Each face becomes a polygon whose corners are resolved through the
                        // position index stream into the mesh's shared positions.
                        var polygons = submesh.GetFaces().Select(a => new Ploygon(a, submesh.GetIndexReader(StreamKey.Position), positions)).ToList();
                        // Passes repeat until no neighbours join; each pass looks the edges up anew
                        // and joins each polygon at most once.
                        for (var joined = true; joined;)
                        {
                            // Polygons joined in this pass; their entries in the lookup are stale.
                            var gone = new HashSet<Ploygon>();
                            // Edges are grouped by their endpoint positions, so neighbouring faces
                            // can be found even when they use different indices.
                            var edges = polygons.SelectMany(p => Enumerable.Range(0, p.Count).Select(i => new { Key = p.GetEdge(i), Reference = new PolygonReference { Polygon = p, Start = i } })).ToLookup(a => a.Key, a => a.Reference);
                            foreach (var polygon in polygons.ToList())
                            {
                                for (var start = 0; start < polygon.Count && !gone.Contains(polygon); start++)
                                {
                                    // A neighbour runs the shared edge the other way.
                                    var edge = polygon.GetEdge(start);
                                    foreach (var neighbour in edges[new Edge { A = edge.B, B = edge.A }].Where(a => a.Polygon != polygon && !gone.Contains(a.Polygon)))
                                    {
                                        var union = polygon.Join(start, neighbour);
                                        if (union != null)
                                        {
                                            polygons[polygons.IndexOf(polygon)] = union;
                                            polygons.Remove(neighbour.Polygon);
                                            gone.Add(polygon);
                                            gone.Add(neighbour.Polygon);
                                            break;
                                        }
                                    }
                                }
                            }
                            joined = gone.Count > 0;
                        }
                        // There is no polygon primitive: a convex polygon goes out as a fan.
                        foreach (var polygon in polygons)
                        {
                            CopySubmesh(res, submesh, resStreams, polygon);
                        }
                        break;
                    default:
                        // Non-triangle submeshes are copied across with their indices remapped
                        // into the result's streams.
                        CopySubmesh(res, submesh, resStreams);
                        break;
                }
            }
            yield return res;
        }

        /// <summary>
        /// Copies the submesh, or only the polygon's corners of it as a triangle fan.
        /// </summary>
        private static void CopySubmesh(SeparateStreamsMesh res, ISubMesh submesh, StreamConversionCollection resStreams, Ploygon polygon = null)
        {
            var resSm = res.CreateSubmesh(polygon == null ? submesh.VertexSourceType : VertexSourceType.TriangleFan);
            resSm.Name = submesh.Name;
            resSm.Material = submesh.Material;
            foreach (var indexKey in submesh.GetIndexKeys())
            {
                var idxStream = new List<int>();
                // Each index key needs a conversion entry that PrepareDictionaries set up
                // beforehand.
                var streamConversionPair = resStreams[indexKey];
                var indices = submesh.GetIndexReader(indexKey);
                idxStream.AddRange(streamConversionPair.CopyRange(polygon == null ? indices : polygon.Vertices.Select(a => indices[a.Index]).ToList()));
                resSm.SetIndexStream(indexKey, idxStream);
            }
        }

        private class PolygonReference
        {
            public Ploygon Polygon;
            public int Start;
        }

        private class PloygonVertex
        {
            public int Index;
            public Vector3 Vertex;
        }

        private class Ploygon
        {
            public List<PloygonVertex> Vertices;
            public Vector3 Normal;

            public Edge GetEdge(int start)
            {
                // The modulo wraps the last edge back to the first vertex, e.g. with 3 vertices
                // edge 2 runs from vertex 2 to vertex 0.
                return new Edge() { A = this.Vertices[start % this.Vertices.Count].Vertex, B = this.Vertices[(start + 1) % this.Vertices.Count].Vertex };
            }

            public Ploygon()
            {
                this.Vertices = new List<PloygonVertex>();
            }

            public Ploygon(FaceIndices indices, IList<int> posIndices, IList<Vector3> positions)
            {
                this.Vertices = indices.Select(a => new PloygonVertex() { Index = a, Vertex = positions[posIndices[a]] }).ToList();
                // The normal is an unnormalised cross product following the face's winding; faces
                // with fewer than three vertices throw here.
                this.Normal = Vector3.Cross(this.Vertices[1].Vertex - this.Vertices[0].Vertex, this.Vertices[2].Vertex - this.Vertices[0].Vertex);
            }

            public int Count
            {
                get { return this.Vertices.Count; }
            }

            /// <summary>
            /// This polygon joined with the other across this one's edge at start, or null when the
            /// two lie in different planes or the joined polygon is not convex.
            /// </summary>
            public Ploygon Join(int start, PolygonReference other)
            {
                var otherNormal = other.Polygon.Normal;
                if (Vector3.Dot(this.Normal, otherNormal) <= 0 || Vector3.Cross(this.Normal, otherNormal).Length > 1e-4f * this.Normal.Length * otherNormal.Length)
                {
                    return null;
                }

                // This polygon's corners from the end of the shared edge round to its start, then
                // the other's corners that are not on the edge.
                var result = new Ploygon { Normal = this.Normal };
                result.Vertices.AddRange(Enumerable.Range(start + 1, this.Count).Select(a => this.Vertices[a % this.Count]));
                result.Vertices.AddRange(Enumerable.Range(other.Start + 2, other.Polygon.Count - 2).Select(a => other.Polygon.Vertices[a % other.Polygon.Count]));
                return result.IsConvex() ? result : null;
            }

            /// <summary>
            /// Every corner turns the way of the normal; a straight corner would give the fan a
            /// triangle without area.
            /// </summary>
            private bool IsConvex()
            {
                return Enumerable.Range(0, this.Count).All(a =>
                {
                    var edge = this.GetEdge(a);
                    var next = this.GetEdge(a + 1);
                    var along = edge.B - edge.A;
                    var then = next.B - next.A;
                    return Vector3.Dot(Vector3.Cross(along, then), this.Normal) > 1e-4f * along.Length * then.Length * this.Normal.Length;
                });
            }
        }

        private struct Edge
        {
            public Vector3 A;
            public Vector3 B;
        }
    }
}
