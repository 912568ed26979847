/*
 * Blends scales linearly: k=0.5 between (1,1,1) and (3,3,3) gives (2,2,2). The default is unit
 * scale.
 */
namespace Toe.ContentPipeline
{
    public class ScaleAnimation : AbstractAnimationTrack<Vector3>
    {
        public override Vector3 Default => new Vector3(1, 1, 1);

        protected override Vector3 Interpolate(Vector3 left, Vector3 right, float k)
        {
            return left * (1 - k) + right * k;
        }
    }
}
