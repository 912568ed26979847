namespace UrhoSharpEditor.ViewFactory
{
    using System.Windows.Controls;

    /// <summary>
    /// Makes the view of one document or pane.
    /// </summary>
    public interface IViewFactory
    {
        Control CreateView();
    }
}
