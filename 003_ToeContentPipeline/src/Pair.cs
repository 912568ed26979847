namespace Toe.ContentPipeline
{
    /// <summary>
    /// Builds named tuples of a stream key and what belongs to it.
    /// </summary>
    public static class Pair
    {
        public static (TKey Key, int Index) Create<TKey>(TKey key, int index)
        {
            return (key, index);
        }

        public static (TKey Key, TReader Reader, TWriter Writer) Create<TKey, TReader, TWriter>(TKey key, TReader reader, TWriter writer)
        {
            return (key, reader, writer);
        }
    }
}
