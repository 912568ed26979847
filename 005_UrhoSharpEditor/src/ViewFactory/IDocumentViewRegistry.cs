namespace UrhoSharpEditor.ViewFactory
{
    /// <summary>
    /// Finds the view factory for a document context; null when nothing can show it.
    /// </summary>
    public interface IDocumentViewRegistry
    {
        IViewFactory ResolveFactory(DocumentContext context);
    }
}
