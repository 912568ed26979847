using System.IO;
using Toe;
using Toe.ContentPipeline.Image;
using Toe.ContentPipeline.Urho3d.Serializers;

namespace Toe.ContentPipeline.Urho3d
{
	/// <summary>
	/// Copies the embedded image bytes through unchanged.
	/// </summary>
	public class ImageSerializer : IPakResourceSerializer
	{
		private readonly EmbeddedImage image;

		public ImageSerializer(EmbeddedImage image)
		{
			this.image = image;
		}
		
		public void Write(BinaryWriter writer)
		{
			writer.Write(image.Data);
		}

		/// <summary>
		/// This name has to match the "Textures/" path that MaterialSerializer builds from
		/// material.Effect.Diffuse.
		/// </summary>
		public string Name => $"Textures/{image.RelativePath}";
	}
}
