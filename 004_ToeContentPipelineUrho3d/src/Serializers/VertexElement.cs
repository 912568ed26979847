namespace Toe.ContentPipeline.Urho3d.Serializers
{
	/// <summary>
	/// A vertex element of the Urho3D model layout.
	/// </summary>
	public class VertexElement
	{
		/// <summary>
		/// The elements of the legacy element mask, indexed by bit: position, normal, color,
		/// two texcoords, two cube texcoords, tangent, blend weights and blend indices.
		/// </summary>
		public static readonly VertexElement[] Elements =
		{
			new VertexElement(VertexElementType.TYPE_VECTOR3),
			new VertexElement(VertexElementType.TYPE_VECTOR3),
			new VertexElement(VertexElementType.TYPE_UBYTE4_NORM),
			new VertexElement(VertexElementType.TYPE_VECTOR2),
			new VertexElement(VertexElementType.TYPE_VECTOR2),
			new VertexElement(VertexElementType.TYPE_VECTOR3),
			new VertexElement(VertexElementType.TYPE_VECTOR3),
			new VertexElement(VertexElementType.TYPE_VECTOR4),
			new VertexElement(VertexElementType.TYPE_VECTOR4),
			new VertexElement(VertexElementType.TYPE_UBYTE4)
		};

		public VertexElement(VertexElementType type)
		{
			Type = type;
		}

		public VertexElementType Type { get; }
	}
}
