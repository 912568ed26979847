namespace UrhoSharpEditor.Model
{
    using System.Windows.Threading;

    /// <summary>
    /// The dispatcher of a project window, for work that must run on its UI thread.
    /// </summary>
    public class UIContext
    {
        public Dispatcher Dispatcher { get; set; }
    }
}
