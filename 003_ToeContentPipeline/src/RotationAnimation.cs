/*
 * Blends rotations by spherical interpolation; the default is the identity rotation.
 */
namespace Toe.ContentPipeline
{
    public class RotationAnimation : AbstractAnimationTrack<Quaternion>
    {
        public override Quaternion Default => Quaternion.Identity;

        protected override Quaternion Interpolate(Quaternion left, Quaternion right, float k)
        {
            return Quaternion.Slerp(left, right, k);
        }
    }
}
