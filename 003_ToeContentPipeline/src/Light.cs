/*
 * A light is a scene item whose kind is chosen by the type of its technique: point, spot with an
 * angle, or directional.
 */
namespace Toe.ContentPipeline
{
    public class Light : SceneItem, ILight
    {
        public LightTechnique Technique { get; set; }

        /// <summary>
        /// Null leaves the radius unset.
        /// </summary>
        public float? Radius { get; set; }
    }

    public class LightTechnique
    {
        /// <summary>
        /// Defaults to opaque white, (1,1,1,1).
        /// </summary>
        public Vector4 Color { get; set; } = new Vector4(1, 1, 1, 1);
    }

    public class PointLightTechnique : LightTechnique
    {
    }

    public class SpotLightTechnique : LightTechnique
    {
        public float Angle { get; set; }
    }

    public class DirectionalLightTechnique : LightTechnique
    {
    }

    /// <summary>
    /// Wraps an ILight; the parameterless constructor leaves Light null.
    /// </summary>
    public class LightReference
    {
        public LightReference()
        {
        }

        public LightReference(ILight light)
        {
            this.Light = light;
        }

        public ILight Light { get; set; }
    }
}
