using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Toe;

namespace Toe.ContentPipeline.Urho3d.Serializers
{
	/// <summary>
	/// Writes the scene graph as one binary scene resource.
	/// </summary>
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
			writer.Write((Int32)1);
			writer.Write((Int32)1);
			writer.Write((Int32)1);
			writer.Write((Int32)1);
			writer.Write((UInt32)0);
			writer.Write((uint)0x01000000);
			// Pairs every node that has no children with each element that references it. A node
			// referenced by two elements is written twice.
			var i =
				from node in scene.GetNodesDepthFirst()
				where node.Child == null
				from element in scene.Elements
				where element.ReferencedNodes.Contains(node)
				select new { node, element };
			// Counting runs the query once, and the foreach below runs it again, so both passes
			// must give the same result.
			uint count = (uint)i.Count();
			writer.Write((UInt32)count);
			uint index = 0U;
			foreach (var t in i)
			{

				WriteNode(t.node, t.element, writer, ref index);
			}
			// Ten zero words end the scene record.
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

		private void WriteNode(IElement element, ISceneElement sceneElement, BinaryWriter writer, ref uint index)
		{
			// Ids are assigned in pre-order starting at 1, shared across the whole scene through
			// the ref counter.
			uint id = ++index;
			writer.Write((UInt32)id);
			// A null name is written as a zero uint instead of a terminated string.
			if (element.Name == null)
			{
				writer.Write((UInt32)0);
			}
			else
			{
				writer.WriteStringSZ(element.Name);
			}
			// A fresh GUID is written for each node, so output differs between runs.
			writer.Write(Guid.NewGuid().ToByteArray());
			writer.Write((Int32)0);
			// Each value is preceded by its byte size: 12 for Vector3, 16 for Vector4.
			writer.Write((UInt32)12);
			writer.Write((Vector3)element.Position);
			writer.Write((UInt32)16);
			writer.Write((Toe.Vector4)element.Rotation);
			writer.Write((UInt32)12);
			writer.Write((Vector3)element.Scale);
			writer.Write((UInt32)0);
			if (element.Child == null)
			{
				switch (sceneElement.Type)
				{
					case SceneElementType.Geometry:
						writer.Write((UInt32)1);
						var find1 = scene.Geometries.Select((g, i) => new
							{
								g,
								i
							})
							.FirstOrDefault(a => a.g == ((GeometryElement)sceneElement).Geometry);
						if (find1 == null)
						{
							writer.Write((UInt32)0);
						}
						else
						{
							// The geometry reference is the one-based position in
							// scene.Geometries, matching the directory order; 0 means not found.
							writer.Write(find1.i + 1);
						}
						break;
					case SceneElementType.Camera:
						writer.Write((UInt32)5);
						var cameraElement = (CameraElement)sceneElement;
						writer.Write(cameraElement.Camera.HorizontalFov);
						writer.Write((sbyte)(cameraElement.Camera.Orthogonal ? 1 : 0));
						writer.Write((float)cameraElement.Camera.Ortographic.Zoom);
						writer.Write((float)cameraElement.Camera.Ortographic.Left);
						writer.Write((float)cameraElement.Camera.Ortographic.Right);
						writer.Write((float)cameraElement.Camera.Ortographic.Top);
						writer.Write((float)cameraElement.Camera.Ortographic.Bottom);
						break;
					case SceneElementType.Light:
						writer.Write((UInt32)2);
						var lightElement = (LightElement)sceneElement;
						writer.Write((float)lightElement.Light.Color.Rgb.R);
						writer.Write((float)lightElement.Light.Color.Rgb.G);
						writer.Write((float)lightElement.Light.Color.Rgb.B);
						writer.Write((float)lightElement.Light.Color.Alpha);
						writer.Write((float)lightElement.Light.Intensity);
						break;
					default:
						throw new NotSupportedException("Element with type " + sceneElement.Type + " not supported");
				}
			}
			else
			{
				writer.Write((UInt32)0);
				var nodes = element.Child != null
							? GetNodesDepthFirst(element.Child)
							: null;
				var count = (UInt32)(nodes != null
									? nodes.Count()
									: 0);
				writer.Write((UInt32)count);
				// Writes ids counting down from id - 1; these are not the ids the children
				// receive, since children are numbered after this one.
				for (int i = 0; i < count; i++)
				{
					writer.Write(id - i - 1);
				}
			}
			if (element.Child == null)
			{
				var mdlgeom = sceneElement as GeometryElement;
				var geometry = mdlgeom?.Geometry;
				if (geometry == null)
				{
					writer.Write((UInt32)0);
				}
				else
				{
					// The count is the smaller of the two material counts, but the loop writes one
					// index for every owner material.
					writer.Write((UInt32)System.Math.Min(geometry.Materials.Count, (sceneElement as IMaterialOwner)?.Materials.Count() ?? 0));
					int indexOf =  0;
					foreach (var srcMat in ((IMaterialOwner)mdlgeom).Materials)
					{
						writer.Write(indexOf++ + 1);
					}
				}
				writer.Write((UInt32)0);
			}
			else
			{
				writer.Write((UInt32)0);
				writer.Write((UInt32)0);
			}
			if (element.Child != null)
			{
				foreach (var child in element.Child)
				{
					// A child without a referencing scene element is skipped, so it gets no id.
					var sceneChild = scene.Elements.FirstOrDefault(e => e.ReferencedNodes.Contains(child));
					if (sceneChild != null)
					{
						WriteNode(child, sceneChild, writer, ref index);
					}
				}
			}
		}

		/// <summary>
		/// Yields leaves before their parents, post-order, with the root last.
		/// </summary>
		private IEnumerable<IElement> GetNodesDepthFirst(IElement root)
		{
			if (root.Child == null)
			{
				yield return root;
				yield break;
			}
			foreach (var child in root.Child)
			{
				foreach (var node in GetNodesDepthFirst(child))
				{
					yield return node;
				}
			}
			yield return root;
		}

		public string Name => fileName;
	}
}
