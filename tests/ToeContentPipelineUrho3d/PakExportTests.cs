/*
 * Builds a small Urho3D scene in memory, writes it through the pak writer, and checks the pak by
 * parsing its directory and reading entries back. The model entry is read back with the .mdl
 * reader, and a hand-written two-buffer model tests how the reader merges vertex buffers.
 * ReadDirectory, PakEntry, WritePak and ReadModel form the shared read path, so each test builds a
 * scene, writes a pak, and inspects one named entry. The last tests run the pipeline example's
 * Main on files in a per-test temporary folder and check its exit code and the pak it writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Toe;
using Toe.ContentPipeline;
using Toe.ContentPipeline.ColorSource;
using Toe.ContentPipeline.Containers;
using Toe.ContentPipeline.Image;
using Toe.ContentPipeline.Urho3d;
using Toe.ContentPipeline.Urho3d.Serializers;
using Xunit;

namespace GamesGraphicsMedia.Tests.ToeContentPipelineUrho3d
{
	/// <summary>
	/// The Urho3D .pak export of a scene, the .mdl reader, and the pipeline example.
	/// </summary>
	public class PakExportTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own temporary folder,
		/// and Dispose deletes that folder with its contents.
		/// </summary>
		private readonly string folder = Directory.CreateTempSubdirectory("urho3dpak").FullName;

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Four corners of a unit square in z = 0 and an apex at (0.5, 0.5, 1) above its centre, so
		/// strips and fans have a fifth vertex to reach.
		/// </summary>
		private static readonly Vector3[] Positions =
		{
			new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(0.5f, 0.5f, 1)
		};

		/// <summary>
		/// The strip 0,1,4,2 gives the triangles (0,1,4) and (1,4,2), and the fan 4,0,1,2,3 gives
		/// (4,0,1), (4,1,2) and (4,2,3) around the apex. ModelEntryReadsBackAsTheMesh expects the
		/// submeshes in the order these keys enumerate.
		/// </summary>
		private static readonly Dictionary<VertexSourceType, int[]> Indices = new Dictionary<VertexSourceType, int[]>
		{
			{ VertexSourceType.Triangles, new[] { 0, 1, 2, 0, 2, 3 } },
			{ VertexSourceType.TriangleStrip, new[] { 0, 1, 4, 2 } },
			{ VertexSourceType.TriangleFan, new[] { 4, 0, 1, 2, 3 } }
		};

		/// <summary>
		/// A mesh with a submesh of each given triangle layout, a textured material, and a node
		/// tree placing the mesh and a light.
		/// </summary>
		private static Scene BuildScene(params VertexSourceType[] layouts)
		{
			var scene = new Scene();
			var mesh = new SingleStreamMesh { Name = "body" };
			mesh.SetStream(StreamKey.Position, new ArrayMeshStream<Vector3>(Positions, StreamConverterFactory.Default));
			// Each texture coordinate is its position's x and y, so a read-back coordinate can be
			// checked against the position with the same index.
			mesh.SetStream(StreamKey.TexCoord0, new ArrayMeshStream<Vector2>(Positions.Select(a => new Vector2(a.X, a.Y)).ToArray(), StreamConverterFactory.Default));
			foreach (var layout in layouts)
			{
				mesh.Submeshes.Add(new SingleStreamSubmesh(mesh, layout, Indices[layout]));
			}
			// Only the name is set here, and the read-back test expects this bone's parent to be
			// -1.
			mesh.Bones.EnsureBoneAt(0).Name = "hip";
			var knee = mesh.Bones.EnsureBoneAt(1);
			knee.Name = "knee";
			knee.Parent = 0;
			knee.BindingPos = new Vector3(0, -1, 0);
			// The quaternion has unit length, since 0.6² + 0.8² = 0.36 + 0.64 = 1.
			knee.BindingRot = new Quaternion(0, 0.6f, 0, 0.8f);
			scene.Geometries.Add(mesh);
			// The test that checks the texture entry compares these bytes with it one for one.
			var image = new EmbeddedImage { Name = "skin", RelativePath = "skin.png", Data = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 } };
			scene.Images.Add(image);
			var material = new Material
			{
				Name = "paint",
				Effect = new Effect
				{
					Diffuse = new ImageColorSource { Image = image },
					Specular = new SolidColorSource { Color = new Vector4(0.5f, 0.25f, 0, 1) },
					Emissive = new SolidColorSource { Color = new Vector4(0, 0, 0, 1) },
					Shininess = 8
				}
			};
			scene.Materials.Add(material);
			// Root places nothing itself; Body places the mesh with its material and Lamp places a
			// point light.
			var root = new Node { Name = "Root" };
			var body = new Node { Name = "Body" };
			body.Meshes.Add(new MeshReference(mesh, material));
			var lamp = new Node { Name = "Lamp" };
			lamp.Lights.Add(new LightReference(new Light { Technique = new PointLightTechnique() }));
			root.Nodes.Add(body);
			root.Nodes.Add(lamp);
			scene.Nodes.Add(root);
			return scene;
		}

		/// <summary>
		/// The pak's directory entries (name, offset, size, checksum) in order.
		/// </summary>
		private static List<(string Name, int Offset, int Size)> ReadDirectory(byte[] pak)
		{
			var reader = new BinaryReader(new MemoryStream(pak));
			// The pak must start with this magic int; the next int is the entry count, and the int
			// after that is read and dropped.
			Assert.Equal(0x4B415055, reader.ReadInt32());
			var count = reader.ReadInt32();
			reader.ReadInt32();
			var entries = new List<(string Name, int Offset, int Size)>();
			for (var i = 0; i < count; i++)
			{
				var name = new List<byte>();
				// Each entry name ends at its first zero byte and is decoded as UTF-8.
				for (var b = reader.ReadByte(); b != 0; b = reader.ReadByte())
				{
					name.Add(b);
				}
				var offset = reader.ReadInt32();
				var size = reader.ReadInt32();
				// The int after offset and size is read and dropped, so the tuple keeps only name,
				// offset and size.
				reader.ReadInt32();
				entries.Add((Encoding.UTF8.GetString(name.ToArray()), offset, size));
			}
			return entries;
		}

		/// <summary>
		/// Writes the scene as a pak and returns the bytes of the named entry.
		/// </summary>
		private static byte[] PakEntry(IScene scene, string name)
		{
			var pak = WritePak(scene);
			// Single throws unless exactly one entry has the name.
			var entry = ReadDirectory(pak).Single(a => a.Name == name);
			return pak.Skip(entry.Offset).Take(entry.Size).ToArray();
		}

		private static byte[] WritePak(IScene scene)
		{
			var stream = new MemoryStream();
			// The second argument is the name the scene entry gets in the pak directory.
			new Urho3dPakWriter().Write(stream, "Scenes/scene.bin", scene);
			return stream.ToArray();
		}

		private static IMesh ReadModel(byte[] model)
		{
			var scene = new Urho3DMdlFileFormat().CreateProactiveReader().Read(new MemoryStream(model));
			// The reader must return exactly one geometry and one node whose single mesh reference
			// is that same mesh object.
			Assert.Same(scene.Geometries.Single(), scene.Nodes.Single().Meshes.Single().Mesh);
			return scene.Geometries.Single();
		}

		/// <summary>
		/// A model of two quads in two vertex buffers, without bones: the first buffer holds
		/// positions only (z = 0), the second positions, normals (0, 0, 1) and texture coordinates
		/// (z = 1).
		/// </summary>
		private static byte[] TwoBufferModel()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			writer.Write(Encoding.ASCII.GetBytes("UMDL"));
			writer.Write(2);
			foreach (var z in new[] { 0, 1 })
			{
				writer.Write(4);
				// The element mask is 1 for the first buffer and 1|2|8 for the second, so each
				// vertex is 12 bytes in the first buffer and 32 bytes in the second (position,
				// normal, texture coordinate).
				writer.Write(z == 0 ? 1u : 1u | 2u | 8u);
				writer.Write(0L); // morph range
				foreach (var corner in Positions.Take(4))
				{
					writer.Write(new Vector3(corner.X, corner.Y, z));
					if (z == 1)
					{
						writer.Write(new Vector3(0, 0, 1));
						writer.Write(new Vector2(corner.X, corner.Y));
					}
				}
			}
			// One shared index buffer of 6 two-byte indices, which both geometries use.
			writer.Write(1);
			writer.Write(6);
			writer.Write(sizeof(ushort));
			foreach (var index in Indices[VertexSourceType.Triangles])
			{
				writer.Write((ushort)index);
			}
			// Two geometries, one for each vertex buffer.
			writer.Write(2);
			foreach (var buffer in new[] { 0, 1 })
			{
				// No bone mapping, one level of detail: a triangle list of the whole index buffer.
				writer.Write(0);
				writer.Write(1);
				writer.Write(0f);
				writer.Write(0);
				// The geometry takes vertex buffer 0 or 1 and reads the shared index buffer 0 from
				// index 0 for 6 indices.
				writer.Write(buffer);
				writer.Write(0);
				writer.Write(0);
				writer.Write(6);
			}
			writer.Write(0L); // no morphs, no bones
			// Bounding box minimum and maximum.
			writer.Write(new Vector3(0, 0, 0));
			writer.Write(new Vector3(1, 1, 1));
			return stream.ToArray();
		}

		[Fact]
		public void PakDirectoryPointsAtEveryEntry()
		{
			var scene = BuildScene(VertexSourceType.Triangles);
			var pak = WritePak(scene);
			var entries = ReadDirectory(pak);

			// Entries come in this order: model, texture, material, scene.
			Assert.Equal(new[] { "Models/body.mdl", "Textures/skin.png", "Materials/paint.xml", "Scenes/scene.bin" }, entries.Select(a => a.Name));
			Assert.Equal(((EmbeddedImage)scene.Images[0]).Data, pak.Skip(entries[1].Offset).Take(entries[1].Size));
			Assert.Equal(Encoding.ASCII.GetBytes("UMDL"), pak.Skip(entries[0].Offset).Take(4));
			// The entries follow each other up to the end of the file.
			for (var i = 1; i < entries.Count; i++)
			{
				Assert.Equal(entries[i - 1].Offset + entries[i - 1].Size, entries[i].Offset);
			}
			Assert.Equal(pak.Length, entries.Last().Offset + entries.Last().Size);
		}

		[Fact]
		public void ModelEntryReadsBackAsTheMesh()
		{
			// The scene has one submesh for each of the three layouts.
			var mesh = ReadModel(PakEntry(BuildScene(Indices.Keys.ToArray()), "Models/body.mdl"));

			Assert.Equal(Positions, mesh.GetStreamReader<Vector3>(StreamKey.Position));
			Assert.Equal(Positions.Select(a => new Vector2(a.X, a.Y)), mesh.GetStreamReader<Vector2>(StreamKey.TexCoord0));
			Assert.Equal(Indices.Keys, mesh.Submeshes.Select(a => a.VertexSourceType));
			// Strip and fan indices come back unchanged, so the layouts are not turned into
			// triangle lists.
			Assert.Equal(Indices.Values, mesh.Submeshes.Select(a => a.GetIndexReader(StreamKey.Position).ToArray()));
			Assert.Equal(new[] { "hip:-1", "knee:0" }, mesh.Bones.Select(a => a.Name + ":" + a.Parent));
			Assert.Equal(new Vector3(0, -1, 0), mesh.Bones.Last().BindingPos);
			Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), mesh.Bones.Last().BindingRot);
		}

		[Fact]
		public void VertexBuffersWithDifferentElementsKeepEachVertexsValues()
		{
			var mesh = ReadModel(TwoBufferModel());

			// The reader merges the two buffers into one mesh of 8 vertices: first the four z = 0
			// vertices, then the four z = 1 vertices.
			Assert.Equal(Positions.Take(4).Select(a => new Vector3(a.X, a.Y, 0)).Concat(Positions.Take(4).Select(a => new Vector3(a.X, a.Y, 1))), mesh.GetStreamReader<Vector3>(StreamKey.Position));
			// Vertices from the buffer without normals get a zero normal.
			Assert.Equal(Enumerable.Repeat(Vector3.Zero, 4).Concat(Enumerable.Repeat(new Vector3(0, 0, 1), 4)), mesh.GetStreamReader<Vector3>(StreamKey.Normal));
			// Index 6 is the third vertex of the second buffer, corner (1, 1).
			Assert.Equal(new Vector2(1, 1), mesh.GetStreamReader<Vector2>(StreamKey.TexCoord0)[6]);
			// The second geometry's indices 0,1,2,0,2,3 are shifted by the first buffer's 4
			// vertices.
			Assert.Equal(new[] { 4, 5, 6, 4, 6, 7 }, mesh.Submeshes[1].GetIndexReader(StreamKey.Position));
		}

		[Fact]
		public void MaterialEntryIsPlainXml()
		{
			var xml = XElement.Parse(Encoding.UTF8.GetString(PakEntry(BuildScene(VertexSourceType.Triangles), "Materials/paint.xml")));

			// The texture is named by its path inside the pak.
			Assert.Equal("Textures/skin.png", xml.Element("texture").Attribute("name").Value);
			var parameters = xml.Elements("parameter").Select(a => (string)a.Attribute("name") + "=" + (string)a.Attribute("value"));
			// The diffuse color comes from an image, so the diffuse parameter is white.
			Assert.Contains("MatDiffColor=1 1 1 1", parameters);
			Assert.Contains("MatSpecColor=0.5 0.25 0 1", parameters);
			Assert.Contains("MatEmissiveColor=0 0 0 1", parameters);
			Assert.Null(xml.Element("shader"));

			// Without shininess the material names the no-specular shader.
			var scene = BuildScene(VertexSourceType.Triangles);
			((Effect)scene.Materials[0].Effect).Shininess = 0;
			xml = XElement.Parse(Encoding.UTF8.GetString(PakEntry(scene, "Materials/paint.xml")));
			Assert.Equal("NoSpec", (string)xml.Element("shader").Attribute("ps"));
		}

		[Fact]
		public void SceneEntryHoldsTheNodesThatPlaceSomething()
		{
			var text = Encoding.UTF8.GetString(PakEntry(BuildScene(VertexSourceType.Triangles), "Scenes/scene.bin"));

			// The scene entry is decoded as text only to find each node name with its zero
			// terminator.
			Assert.Contains("Body\0", text);
			Assert.Contains("Lamp\0", text);
		}

		[Fact]
		public void SceneEntryPointsAtTheBoundMaterialsPlaceInTheScene()
		{
			var scene = BuildScene(VertexSourceType.Triangles);
			// The inserted material moves paint to index 1 in the scene's materials.
			scene.Materials.Insert(0, new Material { Name = "unused", Effect = scene.Materials[0].Effect });
			// A second bound material has no submesh of its own, so it is not referenced.
			scene.Nodes[0].Nodes[0].Meshes[0].BindMaterial.Materials.Add(scene.Materials[0]);
			var entry = PakEntry(scene, "Scenes/scene.bin");

			// After the name: guid, zero, sized position, rotation and scale, and a zero; then the
			// model's type, geometry reference, material count, material references and a zero.
			var reader = new BinaryReader(new MemoryStream(entry));
			// The 5 skips "Body" and its terminator, and 76 skips the fields the comment above
			// lists. The expected ints are then model type 1, geometry reference 1 for geometry 0,
			// one material for the one submesh, and reference 2 for paint at index 1, followed by
			// a zero.
			reader.BaseStream.Position = Encoding.UTF8.GetString(entry).IndexOf("Body\0") + 5 + 76;
			Assert.Equal(new[] { 1, 1, 1, 2, 0 }, new[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });
		}

		[Fact]
		public void ReaderRejectsAFileThatIsNoModel()
		{
			File.WriteAllText(Path.Combine(folder, "text.mdl"), "not a model");

			// Reading from a path rejects text that is not a model with InvalidDataException.
			Assert.Throws<InvalidDataException>(() => new Urho3DMdlFileFormat().Read(Path.Combine(folder, "text.mdl")));
		}

		/// <summary>
		/// The example reads a model file, flips and scales it by the plugins' switches and writes
		/// a pak whose model entry holds the result.
		/// </summary>
		[Fact]
		public void ExampleTurnsModelIntoPakWithFlippedScaledMesh()
		{
			var input = Path.Combine(folder, "body.mdl");
			var output = Path.Combine(folder, "body.pak");
			// The model entry of a written pak is saved as a standalone .mdl input.
			File.WriteAllBytes(input, PakEntry(BuildScene(VertexSourceType.Triangles), "Models/body.mdl"));

			Assert.Equal(0, ToePipeline.Program.Main(new[] { input, output, "--flipfaces", "--scale=2" }));

			var pak = File.ReadAllBytes(output);
			var entry = ReadDirectory(pak).Single(a => a.Name == "Models/body.mdl");
			var mesh = ReadModel(pak.Skip(entry.Offset).Take(entry.Size).ToArray());
			Assert.Equal(Positions.Select(a => a * 2), mesh.GetStreamReader<Vector3>(StreamKey.Position));
			// Flipping swaps each triangle's second and third corners: 0,1,2 becomes 0,2,1, and
			// 0,2,3 becomes 0,3,2.
			Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, mesh.Submeshes.Single().GetIndexReader(StreamKey.Position));
		}

		[Fact]
		public void ExampleWritesTheBoxCornerBonesAsRoots()
		{
			var input = Path.Combine(folder, "quads.mdl");
			var output = Path.Combine(folder, "quads.pak");
			// The two-buffer model has no bones, so every bone read back comes from --addffd.
			File.WriteAllBytes(input, TwoBufferModel());

			Assert.Equal(0, ToePipeline.Program.Main(new[] { input, output, "--addffd" }));

			var pak = File.ReadAllBytes(output);
			// The model entry takes its name from the input file.
			var entry = ReadDirectory(pak).Single(a => a.Name == "Models/quads.mdl");
			var bones = ReadModel(pak.Skip(entry.Offset).Take(entry.Size).ToArray()).Bones;
			// Eight bones, one for each box corner, and none has a parent.
			Assert.Equal(8, bones.Count);
			Assert.All(bones, a => Assert.Equal(-1, a.Parent));
		}

		[Fact]
		public void ExampleEndsWithTheMessageOnAMissingFileABadValueOrAFileThatIsNoModel()
		{
			var model = Path.Combine(folder, "body.mdl");
			var text = Path.Combine(folder, "text.mdl");
			File.WriteAllBytes(model, TwoBufferModel());
			File.WriteAllText(text, "not a model");
			var output = Path.Combine(folder, "out.pak");

			// Each case returns exit code 1: a missing input, an unparsable --scale value, and an
			// input that is not a model.
			Assert.Equal(1, ToePipeline.Program.Main(new[] { Path.Combine(folder, "missing.mdl"), output }));
			Assert.Equal(1, ToePipeline.Program.Main(new[] { model, output, "--scale=abc" }));
			Assert.Equal(1, ToePipeline.Program.Main(new[] { text, output }));
		}
	}
}
