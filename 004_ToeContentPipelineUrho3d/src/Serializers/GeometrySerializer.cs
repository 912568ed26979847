/*
 * Serializes a mesh into a binary model entry: a header, one interleaved vertex buffer, one index
 * buffer per submesh, one geometry per submesh, the bones and a bounding box. Write first flattens
 * the mesh into a single-stream mesh. TryAddStream then sets a mask bit for each stream it finds
 * and queues a per-vertex writer closure for it. The vertex loop replays those closures in queue
 * order, so each vertex's byte layout follows the mask's bit order. Submesh position i is both the
 * index buffer's position and the buffer that geometry i refers to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Toe;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Urho3d.Serializers
{
	public class GeometrySerializer : IPakResourceSerializer
	{
		private readonly IMesh geometry;

		public GeometrySerializer(IMesh geometry)
		{
			this.geometry = geometry;
		}

		public void Write(BinaryWriter writer)
		{
			// id
			writer.Write(1279544661U);
			int version = 1;
			// version
			writer.Write(version);

			// vertex count
			var mesh = geometry.ConvertToSignleStreamMesh();
			// The vertex count is taken from the Position stream, so the flattened mesh must have
			// one, and every queued stream is read at indices 0 to vertexCount - 1.
			var vertexCount = mesh.GetStream(StreamKey.Position).Count;
			writer.Write(vertexCount);

			// write stream format
			var elementMask = 0u;
			Dictionary<StreamKey, int> availableStreams = new Dictionary<StreamKey, int>();
			foreach (var streamKey in mesh.GetStreams())
			{
				// TryAddStream only checks whether a key is present; Dictionary.Add throws
				// ArgumentException if GetStreams yields the same key twice.
				availableStreams.Add(streamKey, availableStreams.Count);
			}
			List<Action<int, BinaryWriter>> streams = new List<Action<int, BinaryWriter>>();
			// The numeric argument is both the mask bit and the index into VertexElement.Elements
			// that picks the encoding. For example, a mesh with Position, Normal and TexCoord0
			// gets mask 1 | 2 | 8 = 11, and each vertex is written as position, normal, then
			// texture coordinate.
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 0, StreamKey.Position);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 1, StreamKey.Normal);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 2, StreamKey.Color);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 3, StreamKey.TexCoord0);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 4, StreamKey.TexCoord1);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 7, StreamKey.Tangent);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 8, StreamKey.Weight);
			elementMask = TryAddStream(availableStreams, elementMask, streams, mesh, 9, StreamKey.Joint);

			writer.Write(elementMask); // elementMask
			int morphRangeStart = 0;
			writer.Write(morphRangeStart); // morph range
			int morphRangeCount = 0;
			writer.Write(morphRangeCount); // morph range

			// write verticies
			for (int vertex = 0; vertex < vertexCount; vertex++)
			{
				foreach (var action in streams)
				{
					action(vertex, writer);
				}
			}

			// write faces
			writer.Write(mesh.Submeshes.Count); // face count
			// Each index buffer holds the submesh's index count, the index size in bytes, then its
			// Position-stream indices.
			foreach (var submesh in mesh.Submeshes)
			{
				writer.Write(submesh.Count);
				// The width is chosen from mesh.Count, not the submesh: at 65535 or below every
				// submesh writes 2-byte ushort indices, above it 4-byte ints.
				if (mesh.Count <= ushort.MaxValue)
				{
					writer.Write(sizeof(ushort));
					foreach (int vertexIndex in submesh.GetIndexReader(StreamKey.Position))
					{
						writer.Write((ushort) vertexIndex);
					}
				}
				else
				{
					writer.Write(sizeof(int));
					foreach (int vertexIndex in submesh.GetIndexReader(StreamKey.Position))
					{
						writer.Write(vertexIndex);
					}
				}
			}

			// Geometry section: one entry per submesh, with no bone mapping and a single LOD level
			// at distance 0.
			writer.Write(mesh.Submeshes.Count);
			foreach (var item in mesh.Submeshes.SelectValueAndIndex())
			{
				var submesh = item.Value;
				var boneMappingCount = 0;
				writer.Write(boneMappingCount);
				var lodLevelCount = 1;
				writer.Write(lodLevelCount);
				for (int i = 0; i < lodLevelCount; i++)
				{
					var distance = 0f;
					writer.Write(distance); // distance
					// Maps the submesh's primitive kind to the numeric code written in the file;
					// an enum value outside the listed cases throws.
					switch (submesh.VertexSourceType)
					{
						case VertexSourceType.Triangles:
							writer.Write(0);
							break;
						case VertexSourceType.List:
							writer.Write(2);
							break;
						case VertexSourceType.TriangleStrip:
							writer.Write(3);
							break;
						case VertexSourceType.TriangleFan:
							writer.Write(5);
							break;
						case VertexSourceType.Lines:
							writer.Write(1);
							break;
						case VertexSourceType.Quads:
							writer.Write(4);
							break;
						case VertexSourceType.Unspecified:
							writer.Write(0);
							break;
						case VertexSourceType.IndexedList:
							writer.Write(3);
							break;
						case VertexSourceType.IndexedTriangleStrip:
							writer.Write(5);
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}

					writer.Write(0); // vertex buffer
					// item.Index matches the order of the index buffers written above, and the
					// draw range covers every index of the submesh from 0.
					writer.Write(item.Index); // index buffer (one per submesh)
					writer.Write(0); // index start
					writer.Write(submesh.Count);
				}
			}
			// morphs
			var morphCount = 0;
			writer.Write(morphCount);
			
			// Bones come from the original mesh, not the flattened copy.
			var bonesCount = geometry.Bones.Count;
			writer.Write(bonesCount);
			var index = 0;
			foreach (var bone in geometry.Bones)
			{
				// A bone without a name gets one built from its position, for example bone3 for
				// the fourth bone.
				writer.WriteStringSZ(bone.Name ?? ("bone" + index));
				// A negative parent, meaning no parent, is written as the bone's own index.
				if (bone.Parent < 0)
				{
					writer.Write(index);
				}
				else
				{
					writer.Write(bone.Parent);
				}
				writer.Write(bone.BindingPos);
				writer.Write(bone.BindingRot);
				writer.Write(bone.BindingScale);
				// These three rows form an identity 3x4 matrix after the binding position,
				// rotation and scale.
				writer.Write(new Vector4(1, 0, 0, 0));
				writer.Write(new Vector4(0, 1, 0, 0));
				writer.Write(new Vector4(0, 0, 1, 0));
				writer.Write((byte)0);
				index++;
			}

			// The bounding box comes from the flattened mesh and is written as its minimum corner,
			// then its maximum corner.
			var boundingBox = mesh.BoundingBox;
			writer.Write(boundingBox.Min);
			writer.Write(boundingBox.Max);
		}

		public string Name => $"Models/{geometry.Name}.mdl";

		/// <summary>
		/// Returns mask unchanged when the key is absent. Otherwise it sets bit pos, looks up the
		/// element type at VertexElement.Elements[pos] and adds one closure that writes vertex _i
		/// in that type's encoding. The reader is fetched once and captured, so each call only
		/// indexes it. A type outside the five handled ones throws.
		/// </summary>
		private static uint TryAddStream(Dictionary<StreamKey, int> availableStreams, uint mask, List<Action<int, BinaryWriter>> streams, SingleStreamMesh geometry, int pos, StreamKey key)
		{
			if (availableStreams.ContainsKey(key))
			{
				mask |= (uint) (1 << pos);
				var type = VertexElement.Elements[pos].Type;
				switch (type)
				{
					case VertexElementType.TYPE_VECTOR2:
					{
						var reader = geometry.GetStreamReader<Vector2>(key);
						streams.Add((_i, _w) => _w.Write(reader[_i]));
						break;
					}
					case VertexElementType.TYPE_VECTOR3:
					{
						var reader = geometry.GetStreamReader<Vector3>(key);
						streams.Add((_i, _w) => _w.Write(reader[_i]));
						break;
					}
					case VertexElementType.TYPE_VECTOR4:
					{
						var reader = geometry.GetStreamReader<Vector4>(key);
						streams.Add((_i, _w) => _w.Write(reader[_i]));
						break;
					}
					case VertexElementType.TYPE_UBYTE4:
					{
						var reader = geometry.GetStreamReader<Vector4>(key);
						streams.Add((_i, _w) =>
						{
							_w.Write((byte)reader[_i].X);
							_w.Write((byte)reader[_i].Y);
							_w.Write((byte)reader[_i].Z);
							_w.Write((byte)reader[_i].W);
						});
						break;
					}
					// Normalized bytes scale 0..1 to 0..255 and truncate, so 0.5 becomes 127.5 and
					// is written as 127.
					case VertexElementType.TYPE_UBYTE4_NORM:
					{
						var reader = geometry.GetStreamReader<Vector4>(key);
						streams.Add((_i, _w) =>
						{
							_w.Write((byte)(reader[_i].X * 255f));
							_w.Write((byte)(reader[_i].Y * 255f));
							_w.Write((byte)(reader[_i].Z * 255f));
							_w.Write((byte)(reader[_i].W * 255f));
						});
						break;
					}
					default:
						throw new ArgumentOutOfRangeException($"Type {type} is not supported");
				}
			}
			return mask;

		}
	}
}
