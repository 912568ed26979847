/*
 * Blends positions linearly: k=0.25 between (0,0,0) and (4,0,0) gives (1,0,0). The default is the
 * origin.
 */
namespace Toe.ContentPipeline
{
    public class PositionAnimation : AbstractAnimationTrack<Vector3>
    {
        public override Vector3 Default => Vector3.Zero;

        protected override Vector3 Interpolate(Vector3 left, Vector3 right, float k)
        {
            return left * (1 - k) + right * k;
        }
    }
}
