/*
 * Pairs a replaceable material with a read-only target name; node skins look bindings up by that
 * name.
 */
namespace Toe.ContentPipeline
{
  public interface IMaterialBinding
  {
    IMaterial Material { get; set; }

    string Target { get; }
  }
}
