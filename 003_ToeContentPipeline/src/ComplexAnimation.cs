namespace Toe.ContentPipeline
{
    /// <summary>
    /// An animation built from separate tracks.
    /// </summary>
    public class ComplexAnimation : SceneItem, IAnimation
    {
        public PositionAnimation PositionAnimation { get; } = new PositionAnimation();
    }
}
