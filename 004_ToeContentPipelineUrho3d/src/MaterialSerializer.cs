/*
 * Builds an XML material description from the material's effect and writes its UTF-8 bytes as one
 * pak entry. The XML names a fixed technique and adds a diffuse texture only when the diffuse
 * input is an image. It stores the diffuse, specular and emissive colors as parameters, then adds
 * either a shader element or another parameter depending on the shininess.
 */
using System.IO;
using System.Xml.Linq;
using System;
using Toe.ContentPipeline.Urho3d.Serializers;

namespace Toe.ContentPipeline.Urho3d
{
	/// <summary>
	/// Writes the material as plain UTF-8 XML text.
	/// </summary>
	public class MaterialSerializer : IPakResourceSerializer
	{
		private readonly IMaterial material;

		public MaterialSerializer(IMaterial material)
		{
			this.material = material;
		}
		
		public void Write(BinaryWriter writer)
		{
			XElement element = new XElement("material");
			var def = new
			{
				name = "Techniques/Diff.xml",
				quality = "0",
				loddistance = "0"
			};
			element.Add(new XElement("technique",
				new XAttribute("name", def.name),
				new XAttribute("quality", def.quality),
				new XAttribute("loddistance", def.loddistance)));
			if (material.Effect.Diffuse.IsImage)
			{
				element.Add(new XElement("texture",
					new XAttribute("unit", "diffuse"),
					new XAttribute(
						"name",
						"Textures/" + material.Effect.Diffuse.GetImagePath())));
			}
			element.Add(new XElement("parameter",
				new XAttribute("name", "MatDiffColor"),
				new XAttribute("value", material.Effect.Diffuse.ToXAttribute())));
			element.Add(new XElement("parameter",
				new XAttribute("name", "MatSpecColor"),
				new XAttribute("value", material.Effect.Specular.ToXAttribute())));
			element.Add(new XElement("parameter",
				new XAttribute("name", "MatEmissiveColor"),
				new XAttribute("value", material.Effect.Emissive.ToXAttribute())));
			// float.Epsilon is the smallest positive float, so this test holds only for a
			// shininess of exactly zero or negative zero.
			if (System.Math.Abs(material.Effect.Shininess) < float.Epsilon)
			{
				element.Add(new XElement("shader",
					new XAttribute("name", "PSMaterial"),
					new XAttribute("vs", "Diff"),
					new XAttribute("ps", "NoSpec")));
			}
			else
			{
				element.Add(new XElement("parameter",
					new XAttribute("name", "MatSpecColor"),
					new XAttribute("value", material.Effect.Specular.ToXAttribute())));
			}
			// Encoding.GetBytes adds no byte-order mark and BinaryWriter.Write(byte[]) adds no
			// length prefix, so the entry holds just the XML text; the pak writer records its
			// size.
			writer.Write(System.Text.Encoding.UTF8.GetBytes(element.ToString()));
		}

		/// <summary>
		/// Path.ChangeExtension replaces or adds the extension, so a material named wood.png is
		/// stored as Materials/wood.xml.
		/// </summary>
		public string Name => $"Materials/{Path.ChangeExtension(material.Name, ".xml")}";
	}
}
