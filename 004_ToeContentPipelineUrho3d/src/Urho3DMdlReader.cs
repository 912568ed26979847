using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Toe.ContentPipeline.Containers;
using Toe.ContentPipeline.Urho3d.Serializers;

namespace Toe.ContentPipeline.Urho3d
{
	/// <summary>
	/// Reads the model layout GeometrySerializer writes (UMDL: vertex buffers by element mask,
	/// index buffers, geometries, morphs, bones) into a scene with one node placing one single
	/// stream mesh. Each geometry's first level of detail becomes a submesh.
	/// </summary>
	public class Urho3DMdlReader : IProactiveReader
	{
		/// <summary>
		/// The stream of each bit of the element mask, as GeometrySerializer maps them; the cube
		/// texcoords (bits 5 and 6) have none and are skipped.
		/// </summary>
		private static readonly StreamKey?[] StreamKeys =
		{
			StreamKey.Position, StreamKey.Normal, StreamKey.Color, StreamKey.TexCoord0, StreamKey.TexCoord1,
			null, null, StreamKey.Tangent, StreamKey.Weight, StreamKey.Joint
		};

		public IScene Read(Stream stream)
		{
			using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
			{
				if (reader.ReadUInt32() != 1279544661U)
				{
					throw new InvalidDataException("Not an Urho3D model");
				}
				var mesh = new SingleStreamMesh { Name = Path.GetFileNameWithoutExtension((stream as FileStream)?.Name) };
				var vertexStarts = new List<int>();
				var vertexTotal = 0;
				var vertexBufferCount = reader.ReadInt32();
				for (var buffer = 0; buffer < vertexBufferCount; buffer++)
				{
					vertexStarts.Add(vertexTotal);
					var vertexCount = reader.ReadInt32();
					var elementMask = reader.ReadUInt32();
					reader.ReadInt32(); // morph range start
					reader.ReadInt32(); // morph range count
					var bits = Enumerable.Range(0, VertexElement.Elements.Length).Where(bit => (elementMask & (1u << bit)) != 0).ToList();
					var streams = bits.Select(bit => GetOrAddStream(mesh, bit)).ToList();
					PadStreams(mesh, vertexTotal);
					for (var vertex = 0; vertex < vertexCount; vertex++)
					{
						for (var i = 0; i < bits.Count; i++)
						{
							var value = ReadValue(reader, VertexElement.Elements[bits[i]].Type);
							streams[i]?.Add(value);
						}
					}
					vertexTotal += vertexCount;
				}

				PadStreams(mesh, vertexTotal);

				var indexBuffers = new List<int[]>();
				var indexBufferCount = reader.ReadInt32();
				for (var buffer = 0; buffer < indexBufferCount; buffer++)
				{
					var indices = new int[reader.ReadInt32()];
					var indexSize = reader.ReadInt32();
					for (var i = 0; i < indices.Length; i++)
					{
						indices[i] = indexSize == sizeof(ushort) ? reader.ReadUInt16() : reader.ReadInt32();
					}
					indexBuffers.Add(indices);
				}

				var geometryCount = reader.ReadInt32();
				for (var geometry = 0; geometry < geometryCount; geometry++)
				{
					reader.ReadBytes(reader.ReadInt32() * sizeof(int)); // bone mapping
					var lodLevelCount = reader.ReadInt32();
					for (var lod = 0; lod < lodLevelCount; lod++)
					{
						reader.ReadSingle(); // distance
						var vertexSourceType = ToVertexSourceType(reader.ReadInt32());
						var vertexStart = vertexStarts[reader.ReadInt32()];
						var indexBuffer = indexBuffers[reader.ReadInt32()];
						var indexStart = reader.ReadInt32();
						var indexCount = reader.ReadInt32();
						if (lod == 0)
						{
							var indices = indexBuffer.Skip(indexStart).Take(indexCount).Select(a => a + vertexStart).ToList();
							mesh.Submeshes.Add(new SingleStreamSubmesh(mesh, vertexSourceType, indices));
						}
					}
				}

				// Morphs are not read, so the bones that follow them are read only when there are none.
				if (reader.ReadInt32() == 0)
				{
					ReadBones(reader, mesh.Bones);
				}

				var scene = new Scene();
				scene.Geometries.Add(mesh);
				var node = new Node { Name = mesh.Name };
				node.Meshes.Add(new MeshReference(mesh));
				scene.Nodes.Add(node);
				return scene;
			}
		}

		public void Dispose()
		{
		}

		private static void ReadBones(BinaryReader reader, BoneCollection bones)
		{
			var boneCount = reader.ReadInt32();
			for (var index = 0; index < boneCount; index++)
			{
				var bone = bones.EnsureBoneAt(index);
				bone.Name = ReadStringSZ(reader);
				// A bone that is its own parent is a root.
				var parent = reader.ReadInt32();
				bone.Parent = parent == index ? -1 : parent;
				bone.BindingPos = ReadVector3(reader);
				var w = reader.ReadSingle();
				bone.BindingRot = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), w);
				bone.BindingScale = ReadVector3(reader);
				reader.ReadBytes(12 * sizeof(float)); // offset matrix
				var collisionMask = reader.ReadByte();
				if ((collisionMask & 1) != 0)
				{
					reader.ReadSingle(); // radius
				}
				if ((collisionMask & 2) != 0)
				{
					reader.ReadBytes(6 * sizeof(float)); // bounding box
				}
			}
		}

		/// <summary>
		/// Fills every stream up to the count with zero values, for the vertices of buffers that
		/// lack it.
		/// </summary>
		private static void PadStreams(SingleStreamMesh mesh, int count)
		{
			foreach (var key in mesh.GetStreams())
			{
				var stream = mesh.GetStream(key);
				var zero = ReadValue(new BinaryReader(new MemoryStream(new byte[16])), VertexElement.Elements[Array.IndexOf(StreamKeys, key)].Type);
				while (stream.Count < count)
				{
					stream.Add(zero);
				}
			}
		}

		private static IMeshStream GetOrAddStream(SingleStreamMesh mesh, int bit)
		{
			var key = StreamKeys[bit];
			if (key == null)
			{
				return null;
			}
			if (mesh.HasStream(key.Value))
			{
				return mesh.GetStream(key.Value);
			}
			switch (VertexElement.Elements[bit].Type)
			{
				case VertexElementType.TYPE_VECTOR2:
					return mesh.SetStream(key.Value, new ListMeshStream<Vector2>(new Vector2[0], StreamConverterFactory.Default, null));
				case VertexElementType.TYPE_VECTOR3:
					return mesh.SetStream(key.Value, new ListMeshStream<Vector3>(new Vector3[0], StreamConverterFactory.Default, null));
				default:
					return mesh.SetStream(key.Value, new ListMeshStream<Vector4>(new Vector4[0], StreamConverterFactory.Default, null));
			}
		}

		private static object ReadValue(BinaryReader reader, VertexElementType type)
		{
			switch (type)
			{
				case VertexElementType.TYPE_VECTOR2:
					return new Vector2(reader.ReadSingle(), reader.ReadSingle());
				case VertexElementType.TYPE_VECTOR3:
					return ReadVector3(reader);
				case VertexElementType.TYPE_VECTOR4:
					return new Vector4(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				case VertexElementType.TYPE_UBYTE4:
					return new Vector4(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
				case VertexElementType.TYPE_UBYTE4_NORM:
					return new Vector4(reader.ReadByte() / 255f, reader.ReadByte() / 255f, reader.ReadByte() / 255f, reader.ReadByte() / 255f);
				default:
					throw new ArgumentOutOfRangeException($"Type {type} is not supported");
			}
		}

		/// <summary>
		/// Urho3D's primitive types: 0 triangle list, 1 line list, 2 point list, 3 triangle strip,
		/// 5 triangle fan; a line strip (4) has no vertex source type.
		/// </summary>
		private static VertexSourceType ToVertexSourceType(int primitiveType)
		{
			switch (primitiveType)
			{
				case 0:
					return VertexSourceType.Triangles;
				case 1:
					return VertexSourceType.Lines;
				case 2:
					return VertexSourceType.List;
				case 3:
					return VertexSourceType.TriangleStrip;
				case 5:
					return VertexSourceType.TriangleFan;
				default:
					throw new NotSupportedException($"Primitive type {primitiveType} is not supported");
			}
		}

		private static Vector3 ReadVector3(BinaryReader reader)
		{
			return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}

		private static string ReadStringSZ(BinaryReader reader)
		{
			var bytes = new List<byte>();
			for (var value = reader.ReadByte(); value != 0; value = reader.ReadByte())
			{
				bytes.Add(value);
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}
}
