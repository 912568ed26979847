namespace Toe.ContentPipeline
{
    /// <summary>
    /// The parts on the positive and the negative side of a plane.
    /// </summary>
    public class SliceResult<T>
    {
        public SliceResult()
        {
        }

        public SliceResult(T positive, T negative)
        {
            Positive = positive;
            Negative = negative;
        }

        public T Positive { get; set; }

        public T Negative { get; set; }
    }
}
