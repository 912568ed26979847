namespace Toe.ContentPipeline
{
    /// <summary>
    /// Shading parameters of a material; the colour sources stay null until set.
    /// </summary>
    public class Effect : SceneItem, IEffect
    {
        public IColorSource Diffuse { get; set; }

        public IColorSource Specular { get; set; }

        public IColorSource Emissive { get; set; }

        public float Shininess { get; set; }
    }
}
