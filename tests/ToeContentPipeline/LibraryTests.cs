/*
 * Exercises the content-pipeline library directly, without the command-line plugins. It covers
 * node transforms, atlas packing, plane slicing, animation tracks, colour sources, vertex layouts,
 * reader adapters, face decoding and single-stream conversion. Meshes come from the statically
 * imported ToeMeshes helpers, and results are read back through public stream and index readers.
 * NamesReader is a small reader that drives the reader adapters with both good and failing input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Toe;
using Toe.ContentPipeline;
using Toe.ContentPipeline.Algorithms;
using Toe.ContentPipeline.Atlas;
using Toe.ContentPipeline.ColorSource;
using Toe.ContentPipeline.Containers;
using Toe.ContentPipeline.Image;
using Xunit;
using static GamesGraphicsMedia.Tests.ToeContentPipeline.ToeMeshes;

namespace GamesGraphicsMedia.Tests.ToeContentPipeline
{
    public class ToeLibraryTests
    {
        [Fact]
        public void NodeModelMatrixScalesThenRotatesThenTranslates()
        {
            // With sin and cos of 45 degrees as z and w, the quaternion is a 90 degree turn about
            // Z.
            var half = (float)Math.Sqrt(0.5);
            var node = new Node { Scale = new Vector3(2, 2, 2), Rotation = new Quaternion(0, 0, half, half), Position = new Vector3(10, 0, 0) };
            var point = new Vector3(1, 0, 0);
            var matrix = node.ModelMatrix;
            Vector3 result;
            Vector3.Transform(ref point, ref matrix, out result);
            // (1,0,0) scaled is (2,0,0), rotated is (0,2,0), moved is (10,2,0); translating before
            // scaling and rotating would instead give (0,22,0).
            Near(new Vector3(10, 2, 0), result);
        }

        private class Item : IAtlasItem
        {
            public Vector2i Size { get; set; }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BinaryTreePackerPlacesEveryItemWithoutOverlap(bool canRotate)
        {
            var items = new[] { new Vector2i(32, 8), new Vector2i(8, 32), new Vector2i(10, 10), new Vector2i(5, 20) }
                .Select(a => new Item { Size = a }).ToList();
            var atlas = BinaryTreePacker.Pack(items, canRotate);

            // Ordering both sides by hash code turns the list comparison into a check that each
            // item is placed exactly once.
            Assert.Equal(items.OrderBy(a => a.GetHashCode()), atlas.ItemLocations.Select(a => a.Item).OrderBy(a => a.GetHashCode()));
            var boxes = atlas.ItemLocations.Select(a => a.Location).ToList();
            foreach (var location in atlas.ItemLocations)
            {
                // A rotated placement stores the item's size with X and Y swapped.
                var size = location.Location.IsRotated ? new Vector2i(location.Item.Size.Y, location.Item.Size.X) : location.Item.Size;
                Assert.Equal(size, location.Location.Size);
                // Every placement must lie inside the atlas bounds.
                Assert.True(location.Location.Position.X + size.X <= atlas.Size.X && location.Location.Position.Y + size.Y <= atlas.Size.Y);
            }

            // Strict comparisons count only real overlap, so boxes that merely share an edge pass.
            Assert.False(boxes.Any(a => boxes.Any(b => a != b &&
                a.Position.X < b.Position.X + b.Size.X && b.Position.X < a.Position.X + a.Size.X &&
                a.Position.Y < b.Position.Y + b.Size.Y && b.Position.Y < a.Position.Y + a.Size.Y)));
            // The 8x32 item fits the space under the 32x8 one only when turned.
            Assert.Equal(canRotate, boxes.Any(a => a.IsRotated));
        }

        [Fact]
        public void SliceByPlaneSplitsTrianglesBySide()
        {
            var mesh = Build(new[]
            {
                new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(0, 1, 2),
                new Vector3(0, 0, -1), new Vector3(1, 0, -1), new Vector3(0, 1, -2)
            }, new[] { 0, 1, 2, 3, 4, 5 });
            // Plane facing +Z through the origin; the first triangle lies wholly above it and the
            // second wholly below.
            var plane = new Plane3(new Vector3(0, 0, 1), 0);

            var cut = SliceByPlane.Slice(mesh, plane);
            // Each triangle stays whole on its own side; none is cut.
            Assert.Equal(new[] { 1f, 1f, 2f }, Triangles(cut.Positive).Single().Select(a => a.Z));
            Assert.Equal(new[] { -1f, -1f, -2f }, Triangles(cut.Negative).Single().Select(a => a.Z));
            // Submeshes on a side keep the source material instance.
            Assert.Same(mesh.Submeshes[0].Material, cut.Positive.Submeshes[0].Material);

            // With the plane offset to 5, no triangle ends up on the negative side.
            var above = SliceByPlane.Slice(mesh, new Plane3(new Vector3(0, 0, 1), 5));
            // In that case the input mesh itself is handed back and the negative half is null.
            Assert.Same(mesh, above.Positive);
            Assert.Null(above.Negative);
        }

        [Fact]
        public void AnimationTracksInterpolateAndMergeKeyTimes()
        {
            var position = new PositionAnimation();
            // An empty track evaluates to zero.
            Assert.Equal(Vector3.Zero, position.Evaluate(3));
            position.Add(2, new Vector3(10, 0, 0));
            // This key is added after the key at 2, so evaluation must not depend on insertion
            // order.
            position.Add(0, Vector3.Zero);
            // Time 1 is halfway between keys 0 and 2, giving half of 10 on X.
            Near(new Vector3(5, 0, 0), position.Evaluate(1));
            // Past the last key, the value holds at that key.
            Near(new Vector3(10, 0, 0), position.Evaluate(7));

            var half = (float)Math.Sqrt(0.5);
            var rotation = new RotationAnimation();
            rotation.Add(0, Quaternion.Identity);
            rotation.Add(1, new Quaternion(0, 0, half, half));
            var middle = rotation.Evaluate(0.5f);
            // Halfway between identity and 90 degrees about Z is 45 degrees, whose quaternion has
            // z = sin(π/8) and w = cos(π/8).
            Assert.Equal((float)Math.Sin(Math.PI / 8), middle.Z, 4);
            Assert.Equal((float)Math.Cos(Math.PI / 8), middle.W, 4);

            var scale = new ScaleAnimation();
            scale.Add(0.5f, new Vector3(3, 3, 3));
            scale.Add(1, new Vector3(3, 3, 3));
            // The key times of all three tracks are merged, sorted and deduplicated: {0,2}, {0,1}
            // and {0.5,1} give 0, 0.5, 1, 2.
            Assert.Equal(new[] { 0f, 0.5f, 1f, 2f }, new MixedKeyFrameStream(position, rotation, scale).ToArray());
        }

        [Fact]
        public void ColorSourcesGiveColourAndImageData()
        {
            var solid = new SolidColorSource { Color = new Vector4(0.5f, 1, 2, -1) };
            // Each channel is scaled by 255, rounded and clamped: 0.5 gives 127.5, which rounds to
            // 128, while 2 clamps to 255 and -1 to 0.
            Assert.Equal(new byte[] { 128, 255, 255, 0 }, solid.GetImageRawData());
            // A solid colour has no image file behind it, so asking for a path throws.
            Assert.Throws<InvalidOperationException>(() => solid.GetImagePath());

            var image = new ImageColorSource { Image = new EmbeddedImage { Data = new byte[] { 1, 2 }, RelativePath = "a.png" } };
            Assert.Equal("a.png", image.GetImagePath());
            Assert.Equal(new byte[] { 1, 2 }, image.GetImageRawData());
            // The default colour is opaque white.
            Assert.Equal(new Vector4(1, 1, 1, 1), new FunctionColorSource().GetColor());
        }

        [Fact]
        public void VertexBufferFormatItemsFollowStreamOrder()
        {
            var mesh = Quad();
            AddStream(mesh, StreamKey.Normal, new[] { new Vector3(0, 0, 1) }, a => 0);
            AddStream(mesh, StreamKey.TexCoord0, new[] { new Vector2(0, 0) }, a => 0);

            var items = VertexBufferFormatItem.ExtractItems(mesh).ToList();
            Assert.Equal(new[] { StreamKey.Position, StreamKey.Normal, StreamKey.TexCoord0 }, items.Select(a => a.Key));
            // Offsets count components, not bytes: Position takes 3 and Normal 3 more, so
            // TexCoord0 starts at 6.
            Assert.Equal(new[] { 0, 3, 6 }, items.Select(a => a.Offset));
            Assert.Equal(new[] { 3, 3, 2 }, items.Select(a => a.Components));
        }

        /// <summary>
        /// Reads "name;name;…" into a scene with one mesh per name; anything else is a parse error.
        /// </summary>
        private class NamesReader : IProactiveReader
        {
            /// <summary>
            /// The whole stream is read before the check, so a failure comes after all input is
            /// consumed.
            /// </summary>
            public IScene Read(Stream stream)
            {
                var text = new StreamReader(stream).ReadToEnd();
                if (text.Contains("!"))
                {
                    throw new FormatException("bad name");
                }

                var scene = new Scene();
                foreach (var name in text.Split(';'))
                {
                    scene.Geometries.Add(new SeparateStreamsMesh { Name = name });
                }

                return scene;
            }

            public void Dispose()
            {
            }
        }

        [Fact]
        public void ReaderAdaptersTurnBytesIntoSceneAndErrorsIntoParsingException()
        {
            // Wrapping the reader into the reactive interface and back must leave its behaviour
            // unchanged; the factory gives each read a fresh chain.
            Func<IProactiveReader> reader = () => new ReactiveToProactiveReaderAdapter(new ProactiveToReactiveReaderAdapter(new NamesReader()));
            var scene = reader().Read(new MemoryStream(Encoding.ASCII.GetBytes("a;b")));
            Assert.Equal(new[] { "a", "b" }, scene.Geometries.Select(a => a.Name));

            // The input has a newline before the name that fails.
            var error = Assert.Throws<ParsingException>(() => reader().Read(new MemoryStream(Encoding.ASCII.GetBytes("a\nb!"))));
            Assert.IsType<FormatException>(error.InnerException);
            Assert.Contains("line 1, column 2 (stream position 4)", error.Message);
        }

        [Fact]
        public void GetFacesReadsListsStripsAndFans()
        {
            // Five zero positions; only the index layout matters here.
            var mesh = Build(new Vector3[5]);
            // Reversed indices keep corner numbers, which GetFaces() returns, apart from vertex
            // numbers, which GetFaces(key) returns.
            var indices = new[] { 4, 3, 2, 1, 0 };
            // Five indices make one list triangle with two left over, three strip triangles where
            // every second one swaps its first two corners to keep the winding, and three fan
            // triangles sharing corner 0.
            var expected = new Dictionary<VertexSourceType, FaceIndices[]>
            {
                { VertexSourceType.Triangles, new[] { new FaceIndices(0, 1, 2) } },
                { VertexSourceType.TriangleStrip, new[] { new FaceIndices(0, 1, 2), new FaceIndices(2, 1, 3), new FaceIndices(2, 3, 4) } },
                { VertexSourceType.TriangleFan, new[] { new FaceIndices(0, 1, 2), new FaceIndices(0, 2, 3), new FaceIndices(0, 3, 4) } },
            };
            foreach (var pair in expected)
            {
                var submesh = mesh.CreateSubmesh(pair.Key);
                submesh.SetIndexStream(StreamKey.Position, indices);
                Assert.Equal(pair.Value, submesh.GetFaces());
                // Each corner number is mapped through the index stream, so corners (0,1,2) become
                // vertices (4,3,2).
                Assert.Equal(pair.Value.Select(a => new FaceIndices(indices[a.A], indices[a.B], indices[a.C])), submesh.GetFaces(StreamKey.Position));
            }
        }

        [Fact]
        public void ConvertToSingleStreamMeshMakesOneVertexPerDistinctCorner()
        {
            var mesh = Quad();
            var normals = new[] { new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
            // Every corner starts with normal 0.
            AddStream(mesh, StreamKey.Normal, normals, a => 0);
            // Corner 3 alone switches to normal 1.
            mesh.Submeshes[0].GetIndexStream(StreamKey.Normal)[3] = 1;

            var single = mesh.ConvertToSignleStreamMesh();
            // Position 0 comes once with each normal; position 2 is shared by both triangles.
            Assert.Equal(5, single.Count);
            Assert.Same(mesh.Submeshes[0].Material, single.Submeshes[0].Material);
            var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
            var singleNormals = single.GetStreamReader<Vector3>(StreamKey.Normal);
            var corners = mesh.Submeshes[0].GetIndexStream(StreamKey.Position);
            var cornerNormals = mesh.Submeshes[0].GetIndexStream(StreamKey.Normal);
            var singleIndices = single.Submeshes[0].GetIndexReader(StreamKey.Position);
            // Each of the six corners must keep its original position and normal after reindexing.
            for (var i = 0; i < 6; i++)
            {
                Assert.Equal(positions[corners[i]], single.GetStreamReader<Vector3>(StreamKey.Position)[singleIndices[i]]);
                Assert.Equal(normals[cornerNormals[i]], singleNormals[singleIndices[i]]);
            }
        }
    }
}
