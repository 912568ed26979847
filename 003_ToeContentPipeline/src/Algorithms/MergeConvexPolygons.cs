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
                        // Edges are grouped by their endpoint positions, so neighbouring faces can
                        // be found even when they use different indices.
                        var edges = polygons.SelectMany(@_ => Enumerable.Range(0, @_.Count).Select(_1 => new { Key = @_.GetEdge(_1), P = new PolygonReference { Polygon = @_, Start = _1 } })).ToLookup(a => a.Key, a => a.P);
                        // Any submesh made of triangles stops here, so only non-triangle submeshes
                        // get through to the result.
                        throw new NotImplementedContentPipelineException();
                    default:
                        // Non-triangle submeshes are copied across with their indices remapped
                        // into the result's streams.
                        CopySubmesh(res, submesh, resStreams);
                        break;
                }
            }
            yield return res;
        }

        private static void CopySubmesh(SeparateStreamsMesh res, ISubMesh submesh, StreamConversionCollection resStreams)
        {
            var resSm = res.CreateSubmesh(submesh.VertexSourceType);
            resSm.Name = submesh.Name;
            resSm.Material = submesh.Material;
            foreach (var indexKey in submesh.GetIndexKeys())
            {
                var idxStream = new List<int>();
                // Each index key needs a conversion entry that PrepareDictionaries set up
                // beforehand.
                var streamConversionPair = resStreams[indexKey];
                idxStream.AddRange(streamConversionPair.CopyRange(submesh.GetIndexReader(indexKey)));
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
        }

        private struct Edge
        {
            public Vector3 A;
            public Vector3 B;
        }
    }
}
