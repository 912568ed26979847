namespace MetalStreamDemo.Data
{
    /// <summary>
    /// Two values kept together, such as the id and the name of an entry in the data store's lists.
    /// </summary>
    public class Pair<T1, T2>
    {
        public T1 first;
        public T2 second;
    }
}
