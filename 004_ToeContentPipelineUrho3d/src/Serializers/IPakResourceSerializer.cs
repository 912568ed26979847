using System.IO;

namespace Toe.ContentPipeline.Urho3d.Serializers
{
	/// <summary>
	/// One entry of a .pak file: its name in the directory and its bytes.
	/// </summary>
	public interface IPakResourceSerializer
	{
		string Name { get; }

		void Write(BinaryWriter writer);
	}
}
