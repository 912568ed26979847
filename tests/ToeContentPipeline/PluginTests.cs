/*
 * Runs each content-pipeline plugin on a small test scene and checks the geometry or node data it
 * produces. Tests call Run with a plugin, its switch text, a switch value (null for plain flags)
 * and a mesh. They read back the meshes referenced by the result's nodes through NodeMeshes. One
 * test instead picks the matching CommandLineArguments entry and calls ApplyOperation itself.
 * Checks compare triangles by position, face normals, areas and stream contents, so they hold even
 * when a plugin reindexes vertices.
 */
using System;
using System.Linq;
using Toe;
using Toe.ContentPipeline;
using Toe.ContentPipeline.Algorithms;
using Toe.ContentPipeline.Containers;
using Xunit;
using static GamesGraphicsMedia.Tests.ToeContentPipeline.ToeMeshes;

namespace GamesGraphicsMedia.Tests.ToeContentPipeline
{
    /// <summary>
    /// Each plugin through its own command-line switch on a scene whose node references the mesh.
    /// </summary>
    public class ToePluginTests
    {
        [Fact]
        public void AddFfdPutsBonesAtTheBoxCorners()
        {
            // Cube(2) gives the box whose corners carry the eight bones.
            var mesh = (IMesh)NodeMeshes(Run(new AddFFDSkin(), "addffd", null, Cube(2))).Single();
            Assert.Equal(8, mesh.Bones.Count);
            // The digits in the bone name pick the high or low end per axis: b110 is high on X and
            // Y and low on Z.
            var b110 = mesh.Bones.Single(a => a.Name == "b110");
            Assert.Equal(new Vector3(2, 2, 0), b110.BindingPos);
            // A new bone starts at its bind position.
            Assert.Equal(b110.BindingPos, b110.AbsolutePos);
        }

        [Fact]
        public void OutlineAddsSubmeshOverTheSameCornersWithOutwardNormals()
        {
            // Every triangle with corners of its own, so shared corners are welded.
            var faces = Triangles(Cube(1));
            // Index i points at position i, so no two triangles share a vertex.
            var soup = Build(faces.SelectMany(a => a).ToArray(), Enumerable.Range(0, faces.Count * 3).ToArray());
            var mesh = (SeparateStreamsMesh)NodeMeshes(Run(new AddOutlineSubMesh(), "outline", null, soup)).Single();

            var outline = mesh.Submeshes.Last();
            Assert.Equal(2, mesh.Submeshes.Count);
            // The outline keeps every original triangle, with the same order and positions.
            Assert.Equal(faces, Triangles(mesh, outline));
            var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
            var normals = mesh.GetStreamReader<Vector3>(StreamKey.Normal);
            var corners = outline.GetIndexStream(StreamKey.Position);
            var cornerNormals = outline.GetIndexStream(StreamKey.Normal);
            for (var i = 0; i < corners.Count; i++)
            {
                // Each normal must be unit length and point away from the cube centre, which a
                // positive dot product with the offset from (0.5,0.5,0.5) shows.
                Assert.Equal(1, normals[cornerNormals[i]].Length, 4);
                Assert.True(Vector3.Dot(normals[cornerNormals[i]], positions[corners[i]] - new Vector3(0.5f, 0.5f, 0.5f)) > 0);
            }
        }

        [Fact]
        public void OutlineOnASingleStreamMeshAddsAVertexPerCornerWithTheWeldedNormal()
        {
            // One cube with a normal stream and one without, which the outline gives one.
            var withNormals = Cube(1);
            AddStream(withNormals, StreamKey.Normal, new[] { new Vector3(0, 0, 1) }, a => 0);
            // The converted cube with normals and the one without go through the same checks.
            foreach (var source in new[] { withNormals.ConvertToSignleStreamMesh(), Cube(1).ConvertToSignleStreamMesh() })
            {
                var faces = Triangles(source);
                var mesh = (SingleStreamMesh)NodeMeshes(Run(new AddOutlineSubMesh(), "outline", null, source)).Single();

                var outline = mesh.Submeshes.Last();
                Assert.Equal(2, mesh.Submeshes.Count);
                // 24 source vertices plus one new vertex for each of the 36 outline corners.
                Assert.Equal(24 + 36, mesh.Count);
                // Outline corners use the new vertices in order, starting at 24.
                Assert.Equal(Enumerable.Range(24, 36), outline.GetIndexReader(StreamKey.Position));
                Assert.Equal(faces, Triangles(mesh, outline));
                var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
                var normals = mesh.GetStreamReader<Vector3>(StreamKey.Normal);
                // The normal stream covers every vertex, even for the source that had no normals.
                Assert.Equal(24 + 36, normals.Count);
                for (var i = 24; i < mesh.Count; i++)
                {
                    Assert.Equal(1, normals[i].Length, 4);
                    // Same unit-length and outward test as for the separate-streams mesh, applied
                    // per new vertex.
                    Assert.True(Vector3.Dot(normals[i], positions[i] - new Vector3(0.5f, 0.5f, 0.5f)) > 0);
                }
                // Corners at one place share the welded normal.
                Assert.All(Enumerable.Range(24, 36).GroupBy(a => positions[a]), a => Assert.Single(a.Select(i => normals[i]).Distinct()));
            }
        }

        [Fact]
        public void ContrastColorStretchesBrightnessToFullRange()
        {
            var mesh = Quad();
            // Brightness runs from 0.1 to 0.3; the first colour has alpha 0.5.
            AddStream(mesh, StreamKey.Color, new[] { new Vector4(0.1f, 0.1f, 0.1f, 0.5f), new Vector4(0.2f, 0.2f, 0.2f, 1), new Vector4(0.3f, 0.3f, 0.3f, 1), new Vector4(0.3f, 0.3f, 0.3f, 1) }, a => a);
            var colors = NodeMeshes(Run(new Contrast(), "contrastcolor", null, mesh)).Single().GetStreamReader<Vector4>(StreamKey.Color);
            // Stretching maps b to (b - 0.1) / 0.2, so 0.1 goes to 0, 0.2 to 0.5 and 0.3 to 1,
            // while alpha is left as it was.
            Assert.Equal(new Vector4(0, 0, 0, 0.5f), colors[0]);
            Assert.Equal(0.5f, colors[1].X, 4);
            Assert.Equal(new Vector4(1, 1, 1, 1), colors[2]);
        }

        [Fact]
        public void DeleteStreamRemovesTheNamedChannel()
        {
            var mesh = Quad();
            AddStream(mesh, StreamKey.TexCoord0, new[] { new Vector2(0, 0) }, a => 0);
            AddStream(mesh, StreamKey.TexCoord1, new[] { new Vector2(1, 1) }, a => 0);
            // TEXCOORD:1 names the second texture coordinate channel.
            var result = NodeMeshes(Run(new DeleteStream(), "deletestream=", "TEXCOORD:1", mesh)).Single();
            // The channel is removed from both the mesh streams and the submesh index keys.
            Assert.Equal(new[] { StreamKey.Position, StreamKey.TexCoord0 }, result.GetStreams());
            Assert.Equal(new[] { StreamKey.Position, StreamKey.TexCoord0 }, result.Submeshes.Single().GetIndexKeys());
        }

        [Fact]
        public void FlipFacesReversesWinding()
        {
            var result = NodeMeshes(Run(new FlipFaces(), "flipfaces", null, Quad())).Single();
            // Every triangle of the quad now faces -Z.
            Assert.All(Triangles(result), a => Assert.Equal(new Vector3(0, 0, -1), FaceNormal(a)));
        }

        [Fact]
        public void FlipNormalsNegatesNormals()
        {
            var mesh = Quad();
            AddStream(mesh, StreamKey.Normal, new[] { new Vector3(0, 0, 1) }, a => 0);
            var result = NodeMeshes(Run(new FlipNormals(), "flipnormals", null, mesh)).Single();
            // The single shared normal is negated, and the stream still has one entry.
            Assert.Equal(new[] { new Vector3(0, 0, -1) }, result.GetStreamReader<Vector3>(StreamKey.Normal));
        }

        [Fact]
        public void MergeConvexPolygonsJoinsCoplanarTrianglesIntoConvexFansAndCopiesLines()
        {
            var cube = Cube(1);
            var material = cube.Submeshes[0].Material;
            var result = (SeparateStreamsMesh)NodeMeshes(Run(new MergeConvexPolygons(), "mergeconvexpolygons", null, cube)).Single();
            // Each face's two triangles join into a square; faces in other planes stay apart.
            Assert.Equal(6, result.Submeshes.Count);
            Assert.All(result.Submeshes, a => Assert.Equal(VertexSourceType.TriangleFan, a.VertexSourceType));
            Assert.All(result.Submeshes, a => Assert.Same(material, a.Material));
            // Each fan has four corners, one square face.
            Assert.All(result.Submeshes, a => Assert.Equal(4, a.Count));
            // All triangles of a fan share one facing direction, so each fan stays in one plane.
            Assert.All(result.Submeshes, a => Assert.Single(Triangles(result, a).Select(f => FaceNormal(f).Normalized()).Distinct()));
            // Half the face normal's length serves as triangle area, and the total stays 6, the
            // area of six unit faces.
            Assert.Equal(6, Triangles(result).Sum(a => FaceNormal(a).Length / 2), 4);

            // A 2x1 grid: joining all four triangles would put corners on a straight line.
            var grid = Grid();
            result = (SeparateStreamsMesh)NodeMeshes(Run(new MergeConvexPolygons(), "mergeconvexpolygons", null, grid)).Single();
            // One submesh would be the rejected merge of all four triangles; two or three convex
            // pieces are both accepted.
            Assert.InRange(result.Submeshes.Count, 2, 3);
            // A Z above 1e-4 rules out flipped and zero-area triangles.
            Assert.All(Triangles(result), a => Assert.True(FaceNormal(a).Z > 1e-4f));
            // The grid's total area of 2 is kept.
            Assert.Equal(2, Triangles(result).Sum(a => FaceNormal(a).Length / 2), 4);

            // Vertices 1 and 2 share the point (1,0,0).
            var mesh = Build(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 0) });
            var lines = mesh.CreateSubmesh(VertexSourceType.Lines);
            lines.SetIndexStream(StreamKey.Position, new[] { 0, 1, 0, 2 });
            result = (SeparateStreamsMesh)NodeMeshes(Run(new MergeConvexPolygons(), "mergeconvexpolygons", null, mesh)).Single();
            // Lines keep their order, with index 2 replaced by 1, the first vertex at that point.
            Assert.Equal(new[] { 0, 1, 0, 1 }, result.Submeshes.Single().GetIndexStream(StreamKey.Position));
            Assert.Equal(VertexSourceType.Lines, result.Submeshes.Single().VertexSourceType);
        }

        [Fact]
        public void MergeEdgesJoinsTrianglesSplitAlongAStraightEdge()
        {
            // Triangle (0,0) (2,0) (0,2) split at (1,0) into two triangles that share the edge to (0,2).
            var mesh = Build(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0) },
                new[] { 0, 1, 3, 1, 2, 3 });
            var result = NodeMeshes(Run(new MergeEdges(), "mergeedges", null, mesh)).Single();
            // The split point at (1,0) is dropped, which leaves the original triangle.
            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0) }, Triangles(result).Single());
        }

        [Fact]
        public void MergeSubmeshesJoinsSubmeshesOfOneMaterial()
        {
            // The same check runs on the separate-streams cube and on its single-stream
            // conversion.
            foreach (var cube in new IMesh[] { Cube(1, 2), Cube(1, 2).ConvertToSignleStreamMesh() })
            {
                var material = cube.Submeshes[0].Material;
                var faces = Triangles(cube);
                var result = NodeMeshes(Run(new MergeSubmeshes(), "mergesubmeshes", null, cube)).Single();
                // Faces keep their order after merging into one submesh.
                Assert.Equal(faces, Triangles(result, result.Submeshes.Single()));
                Assert.Same(material, result.Submeshes.Single().Material);
            }
        }

        [Fact]
        public void EnsureNormalsGivesEveryCornerANormal()
        {
            var result = NodeMeshes(Run(new NormalGenerator(), "ensurenormals", null, Quad())).Single();
            var normals = result.GetStreamReader<Vector3>(StreamKey.Normal);
            var cornerNormals = result.Submeshes.Single().GetIndexReader(StreamKey.Normal);
            // One normal index per corner of the quad's two triangles.
            Assert.Equal(6, cornerNormals.Count);
            Assert.All(cornerNormals, a => Near(new Vector3(0, 0, 1), normals[a]));
        }

        [Fact]
        public void OptimizePolygonsRetriangulatesCoplanarTriangles()
        {
            // Unit square as a fan of four triangles around its centre.
            var mesh = Build(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(0.5f, 0.5f, 0) },
                new[] { 0, 1, 4, 1, 2, 4, 2, 3, 4, 3, 0, 4 });
            var material = mesh.Submeshes[0].Material;
            var result = NodeMeshes(Run(new PolygonOptimizer(), "optimizepolygons", null, mesh)).Single();

            var triangles = Triangles(result);
            // The centre vertex is removed, so four triangles become two covering the same square.
            Assert.Equal(2, triangles.Count);
            Assert.All(triangles, a => Assert.True(FaceNormal(a).Z > 0));
            // The total area is 1, the unit square.
            Assert.Equal(1, triangles.Sum(a => FaceNormal(a).Length / 2), 4);
            Assert.Same(material, result.Submeshes.Single().Material);
        }

        [Fact]
        public void PivotToCenterCentresMeshAndMovesNode()
        {
            var scene = Run(new PivotToCenter(), "pivottocenter", null, Cube(2));
            var mesh = NodeMeshes(scene).Single();
            Assert.Equal(Vector3.Zero, mesh.BoundingBox.Center);
            // The mesh's former centre, (1,1,1) for this cube, moves onto the node.
            Assert.Equal(new Vector3(1, 1, 1), scene.Nodes.Single().Position);
        }

        [Fact]
        public void PointsToBillboardsTurnsEachPointIntoAQuad()
        {
            var mesh = Build(new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0) }, new[] { 0, 1 });
            // The value 2 is the half-size of each billboard.
            var result = NodeMeshes(Run(new PointsToBillboards(), "pointstobillboards=", "2", mesh)).Single();
            var triangles = Triangles(result);
            Assert.Equal(4, triangles.Count);
            // Each triangle spans a 4 by 4 square, so its face normal has Z = 16, twice the
            // triangle area of 8.
            Assert.All(triangles, a => Assert.Equal(16, FaceNormal(a).Z));
            var corners = triangles.SelectMany(a => a).Distinct().ToList();
            // Two quads with four corners each and none shared.
            Assert.Equal(8, corners.Count);
            // Corners reach 2 beyond each point, so (10,0,0) gives (12,2,0) and the origin gives
            // (-2,-2,0).
            Assert.Contains(new Vector3(12, 2, 0), corners);
            Assert.Contains(new Vector3(-2, -2, 0), corners);
        }

        [Fact]
        public void RandomBonesAddsNormalisedWeightsAndJoints()
        {
            var result = (SeparateStreamsMesh)NodeMeshes(Run(new RandomBonesGenerator(), "randombones", null, Cube(1))).Single();
            var weights = result.GetStreamReader<Vector4>(StreamKey.Weight);
            // One weight per vertex of the cube's position stream.
            Assert.Equal(24, weights.Count);
            Assert.All(weights, a => Assert.Equal(1, a.X + a.Y + a.Z + a.W, 4));
            // Every vertex gets joints 0 to 3.
            Assert.All(result.GetStreamReader<Vector4>(StreamKey.Joint), a => Assert.Equal(new Vector4(0, 1, 2, 3), a));
            // The weight channel reuses the position indices.
            Assert.Equal(result.Submeshes[0].GetIndexStream(StreamKey.Position), result.Submeshes[0].GetIndexStream(StreamKey.Weight));
        }

        [Fact]
        public void ScaleMultipliesPositionsAndNodeTranslation()
        {
            var scene = ToeMeshes.SceneWith(Cube(1));
            scene.Nodes[0].Position = new Vector3(1, 2, 3);
            // Looks the argument up by its exact switch text and applies it with the value 3.
            var result = new Scale().CommandLineArguments.Single(a => a.Argument == "s=|scale=").ApplyOperation("3", scene);
            Assert.Equal(new Vector3(3, 3, 3), NodeMeshes(result).Single().BoundingBox.Max);
            // The node position (1,2,3) is scaled too, giving (3,6,9).
            Assert.Equal(new Vector3(3, 6, 9), result.Nodes.Single().Position);
        }

        [Fact]
        public void DecimalSwitchValuesReadWithAPointUnderACultureThatWritesCommas()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // The German culture writes 0.5 as 0,5, so a culture-bound parse of the switch value
            // "0.5" would misread it.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var scaled = NodeMeshes(Run(new Scale(), "s=|scale=", "0.5", Cube(1))).Single();
                Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), scaled.BoundingBox.Max);
                var point = Build(new[] { new Vector3(0, 0, 0) }, new[] { 0 });
                var billboard = NodeMeshes(Run(new PointsToBillboards(), "pointstobillboards=", "0.5", point)).Single();
                // A billboard of half-size 0.5 around the origin.
                Assert.Equal(new Vector3(0.5f, 0.5f, 0), billboard.BoundingBox.Max);
            }
            finally
            {
                // Restored even when an assertion fails, so later tests run under the original
                // culture.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SplitIntoBlocksGivesOneMeshPerOccupiedBlock()
        {
            var mesh = Build(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 1), new Vector3(9, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 1, 1) },
                new[] { 0, 1, 2, 3, 4, 5 });
            var meshes = NodeMeshes(Run(new SplitIntoBlocks(), "splitintoblocks=", "2", mesh));
            // Names carry the X, Y and Z cell indices; only occupied blocks become meshes.
            Assert.Equal(new[] { "mesh_0x0x0", "mesh_1x0x0" }, meshes.Select(a => a.Name));
            Assert.Equal(new[] { 0f, 1f, 0f }, Triangles(meshes[0]).Single().Select(a => a.X));
            // The triangle at X 9 to 10 lands in the second cell along X.
            Assert.Equal(new[] { 9f, 10f, 10f }, Triangles(meshes[1]).Single().Select(a => a.X));

            // A flat grid still has one cell across its flat axis.
            var grid = Grid();
            // The blocks together hold 4 triangles, as many as the grid has.
            Assert.Equal(4, NodeMeshes(Run(new SplitIntoBlocks(), "splitintoblocks=", "2", grid)).Sum(a => Triangles(a).Count));
        }
    }
}
