/*
 * Writes the scene entry: a fixed header, a record count, one node record per pair of leaf node
 * and scene element, then ten zero words. GetNodesDepthFirst gathers leaf nodes in post-order, and
 * GetElements pairs each with its mesh, camera and light references. WriteNode numbers records
 * from 1 through a shared counter. Each record holds the node's name, a random GUID, the
 * transform, one component for the element and a mesh's material indices. Mesh components refer to
 * geometries by one-based position in scene.Geometries, the order in which Urho3dPakWriter emits
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Toe;

namespace Toe.ContentPipeline.Urho3d.Serializers
{
	public class SceneSerializer : IPakResourceSerializer
	{
		private readonly IScene scene;
		private readonly string fileName;

		public SceneSerializer(IScene scene, string fileName)
		{
			this.scene = scene;
			this.fileName = fileName;
		}

		public void Write(BinaryWriter writer)
		{
			writer.Write(1852403246U);
			writer.Write(1);
			writer.Write(1);
			writer.Write(1);
			writer.Write(1);
			writer.Write((UInt32)0);
			writer.Write((uint)0x01000000);
			// A leaf with two references yields two records, each with its own id but the same
			// name and transform. The query is deferred and runs twice, once for Count and once
			// for the loop, walking the tree each time.
			var leafElements =
				from node in scene.Nodes.SelectMany(GetNodesDepthFirst)
				where node.Nodes.Count == 0
				from element in GetElements(node)
				select new { node, element };
			uint count = (uint)leafElements.Count();
			writer.Write(count);
			uint index = 0U;
			foreach (var t in leafElements)
			{

				WriteNode(t.node, t.element, writer, ref index);
			}
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
			writer.Write((UInt32)0);
		}

		private void WriteNode(INode node, object sceneElement, BinaryWriter writer, ref uint index)
		{
			// Pre-increment makes the first record's id 1.
			uint id = ++index;
			writer.Write(id);
			// A missing name is written as four zero bytes instead of a null-terminated string.
			if (node.Name == null)
			{
				writer.Write((UInt32)0);
			}
			else
			{
				writer.WriteStringSZ(node.Name);
			}
			// Each record gets a new GUID, so two writes of the same scene differ in these bytes.
			writer.Write(Guid.NewGuid().ToByteArray());
			writer.Write(0);
			// Each transform part is preceded by its size in bytes: 12 for three floats, 16 for
			// the rotation as four floats.
			writer.Write((UInt32)12);
			writer.Write(node.Position);
			writer.Write((UInt32)16);
			writer.Write((Toe.Vector4)node.Rotation);
			writer.Write((UInt32)12);
			writer.Write(node.Scale);
			writer.Write((UInt32)0);
			if (node.Nodes.Count == 0)
			{
				switch (sceneElement)
				{
					case MeshReference meshReference:
						writer.Write((UInt32)1);
						var indexedGeometry = scene.Geometries.Select((g, i) => new
							{
								g,
								i
							})
							.FirstOrDefault(a => a.g == meshReference.Mesh);
						// The geometry's position is written one-based, so the first geometry is
						// 1; 0 means the mesh is not in scene.Geometries.
						if (indexedGeometry == null)
						{
							writer.Write((UInt32)0);
						}
						else
						{
							writer.Write(indexedGeometry.i + 1);
						}
						break;
					case CameraReference cameraReference:
						writer.Write((UInt32)5);
						// The cast throws InvalidCastException if the referenced camera is not a
						// Camera.
						var technique = ((Camera)cameraReference.Camera).Technique;
						var orthographic = technique as OrthographicCamera;
						// Orthographic extents: XMag is half the width, the height follows the aspect ratio.
						var halfWidth = orthographic?.XMag ?? 0f;
						// With XMag 4 and aspect ratio 2, the bounds written below are -4, 4, 2,
						// -2. With no technique or a non-positive aspect ratio, the height equals
						// the width.
						var halfHeight = technique?.AspectRatio > 0 ? halfWidth / technique.AspectRatio : halfWidth;
						// Field of view is written only for a perspective technique and is 0
						// otherwise; a byte flag follows that is 1 for orthographic.
						writer.Write((technique as PerspectiveCamera)?.XFov ?? 0f);
						writer.Write((sbyte)(orthographic != null ? 1 : 0));
						writer.Write(1f);
						writer.Write(-halfWidth);
						writer.Write(halfWidth);
						writer.Write(halfHeight);
						writer.Write(-halfHeight);
						break;
					case LightReference lightReference:
						writer.Write((UInt32)2);
						// Without a technique, the color of a default LightTechnique is written.
						var color = (lightReference.Light.Technique ?? new LightTechnique()).Color;
						writer.Write(color.X);
						writer.Write(color.Y);
						writer.Write(color.Z);
						writer.Write(color.W);
						// The scene model has no light intensity.
						writer.Write(1f);
						break;
					default:
						throw new NotSupportedException("Element with type " + sceneElement.GetType() + " not supported");
				}
			}
			else
			{
				writer.Write((UInt32)0);
				var nodes = node.Nodes.Count != 0
							? node.Nodes.SelectMany(GetNodesDepthFirst)
							: null;
				var count = (UInt32)(nodes != null
									? nodes.Count()
									: 0);
				writer.Write(count);
				// Writes ids counting up from id + 1, the ids the descendants receive, since they
				// are numbered after this one.
				for (int i = 0; i < count; i++)
				{
					writer.Write((UInt32)(id + i + 1));
				}
			}
			if (node.Nodes.Count == 0)
			{
				var meshReference = sceneElement as MeshReference;
				var geometry = meshReference?.Mesh;
				if (geometry == null)
				{
					writer.Write((UInt32)0);
				}
				else
				{
					// The count is the smaller of the two material counts, and the loop writes one
					// index for each of those materials: its one-based position in scene.Materials.
					var materials = meshReference.BindMaterial?.Materials ?? new List<IMaterial>();
					writer.Write((UInt32)System.Math.Min(geometry.Submeshes.Count, materials.Count));
					foreach (var srcMat in materials.Take(geometry.Submeshes.Count))
					{
						// IndexOf returns -1 for a material missing from scene.Materials, so that
						// entry is written as 0.
						writer.Write(scene.Materials.IndexOf(srcMat) + 1);
					}
				}
				writer.Write((UInt32)0);
			}
			else
			{
				writer.Write((UInt32)0);
				writer.Write((UInt32)0);
			}
			if (node.Nodes.Count != 0)
			{
				foreach (var child in node.Nodes)
				{
					var sceneChild = GetElements(child).FirstOrDefault();
					if (sceneChild != null)
					{
						WriteNode(child, sceneChild, writer, ref index);
					}
				}
			}
		}

		private IEnumerable<INode> GetNodesDepthFirst(INode root)
		{
			// Post-order: children come before their parent, so a root A with leaf children B and
			// C yields B, C, A, and a leaf yields only itself.
			if (root.Nodes.Count == 0)
			{
				yield return root;
				yield break;
			}
			foreach (var child in root.Nodes)
			{
				foreach (var node in GetNodesDepthFirst(child))
				{
					yield return node;
				}
			}
			yield return root;
		}

		/// <summary>
		/// The mesh, camera and light references of a node: what it places in the scene.
		/// </summary>
		private static IEnumerable<object> GetElements(INode node)
		{
			// Order is meshes, then cameras, then lights, which fixes the record order for a leaf
			// with several references.
			return node.Meshes.Cast<object>().Concat(node.Cameras).Concat(node.Lights);
		}

		public string Name => fileName;
	}
}
