using System.Globalization;
using System.IO;
using System.Text;

namespace Toe.ContentPipeline.Urho3d.Serializers
{
	/// <summary>
	/// Writes values in the Urho3D binary layout: zero-terminated UTF-8 strings, vectors as floats,
	/// quaternions as W, X, Y, Z; colours as "r g b a" text for material XML.
	/// </summary>
	public static class SerializerExtensions
	{
		public static void WriteStringSZ(this BinaryWriter writer, string value)
		{
			writer.Write(Encoding.UTF8.GetBytes(value));
			writer.Write((byte)0);
		}

		public static void Write(this BinaryWriter writer, Vector2 value)
		{
			writer.Write(value.X);
			writer.Write(value.Y);
		}

		public static void Write(this BinaryWriter writer, Vector3 value)
		{
			writer.Write(value.X);
			writer.Write(value.Y);
			writer.Write(value.Z);
		}

		public static void Write(this BinaryWriter writer, Vector4 value)
		{
			writer.Write(value.X);
			writer.Write(value.Y);
			writer.Write(value.Z);
			writer.Write(value.W);
		}

		public static void Write(this BinaryWriter writer, Quaternion value)
		{
			writer.Write(new Vector4(value.W, value.X, value.Y, value.Z));
		}

		public static string ToXAttribute(this IColorSource colorSource)
		{
			var color = colorSource.GetColor();
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", color.X, color.Y, color.Z, color.W);
		}
	}
}
