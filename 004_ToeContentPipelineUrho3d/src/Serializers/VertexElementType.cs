namespace Toe.ContentPipeline.Urho3d.Serializers
{
	/// <summary>
	/// Data types of Urho3D vertex elements, in the engine's order.
	/// </summary>
	public enum VertexElementType
	{
		TYPE_INT,
		TYPE_FLOAT,
		TYPE_VECTOR2,
		TYPE_VECTOR3,
		TYPE_VECTOR4,
		TYPE_UBYTE4,
		TYPE_UBYTE4_NORM
	}
}
