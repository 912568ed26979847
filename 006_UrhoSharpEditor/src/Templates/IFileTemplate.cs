/*
 * Contract for templates that render a file's full text via TransformText.
 */
namespace UrhoSharpEditor.Templates
{
	public interface IFileTemplate
	{
		string TransformText ();
	}
}
