namespace Toe.ContentPipeline
{
  /// <summary>
  /// Shading parameters a material refers to.
  /// </summary>
  public interface IEffect : ISceneItem
  {
    IColorSource Diffuse { get; set; }

    IColorSource Specular { get; set; }

    IColorSource Emissive { get; set; }

    float Shininess { get; set; }
  }
}
