/*
 * Uppercase string constants naming vertex streams such as position, normal, color and texture
 * coordinates, plus index data, so separate code can agree on stream names.
 */
namespace Toe.ContentPipeline
{
  public static class Streams
  {
    public const string Binormal = "BINORMAL";

    public const string Color = "COLOR";

    public const string Normal = "NORMAL";

    public const string Position = "POSITION";

    public const string Tangent = "TANGENT";

    public const string TexCoord = "TEXCOORD";

    public const string Weight = "WEIGHT";
    
    public const string Joint = "JOINT";

    public const string Index = "INDEX";
  }
}
