/*
 * Packs a scene into one pak stream with a serializer, and so a named entry, for each geometry,
 * embedded image and material, plus the scene itself last. Write lays down a header and a
 * directory of names with zeroed slots. It then streams each entry's data and seeks back to fill
 * each slot with that entry's offset and size.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Toe.ContentPipeline.Urho3d.Serializers;

namespace Toe.ContentPipeline.Urho3d
{
	public class Urho3dPakWriter : ISceneWriter
	{
		public void Write(Stream fileStream, string fileName, IScene scene)
		{
			// Disposing the BinaryWriter also closes fileStream.
			using (var writer = new BinaryWriter(fileStream))
			{
				// ToList fixes the count written in the header and lets the directory and data
				// passes visit the same serializer instances in the same order.
				var serializers = GetSerializers(scene, fileName).ToList();
				var firstPos = fileStream.Position;
				writer.Write(1262571605);
				writer.Write(serializers.Count);
				writer.Write(0);
				var entryPositions = new List<long>();
				foreach (var serializer in serializers)
				{
					writer.WriteStringSZ(serializer.Name);
					// The slot's position is kept so its first two ints can be patched later; the
					// third int stays 0.
					entryPositions.Add(fileStream.Position);
					writer.Write(0);
					writer.Write(0);
					writer.Write(0);
				}
				var posAndSize = new List<PosAndSize>();
				foreach (var serializer in serializers)
				{
					var pos = fileStream.Position;
					serializer.Write(writer);
					// Seeking to the end places the next entry after the last byte written,
					// wherever the serializer left the position.
					fileStream.Position = fileStream.Length;
					var end = fileStream.Length;
					// Offsets are relative to the starting position: if the pak starts at 100 and
					// an entry at 400, the stored offset is 300.
					posAndSize.Add(new PosAndSize(pos - firstPos, end - pos));
				}
				for (int i = 0; i < entryPositions.Count; i++)
				{
					fileStream.Position = entryPositions[i];
					// Offsets and sizes are narrowed to int in the directory.
					writer.Write((int)posAndSize[i].Pos);
					writer.Write((int)posAndSize[i].Size);
				}

			}
		}

		private struct PosAndSize
		{
			public long Pos;
			public long Size;

			public PosAndSize(long pos, long size)
			{
				Pos = pos;
				Size = size;
			}
		}

		private IEnumerable<IPakResourceSerializer> GetSerializers(IScene scene, string fileName)
		{
			foreach (var geometry in scene.Geometries)
			{
				yield return new GeometrySerializer(geometry);
			}
			foreach (var texture in scene.Images.Where(s => s is Toe.ContentPipeline.Image.EmbeddedImage))
			{
				yield return new ImageSerializer((Toe.ContentPipeline.Image.EmbeddedImage)texture);
			}
			foreach (var material in scene.Materials)
			{
				yield return new MaterialSerializer(material);
			}
			yield return new SceneSerializer(scene, fileName);
		}
	}
}
