using System.Windows;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Reads and writes the document context attached to a layout document or anchorable.
    /// </summary>
    public static class DocumentContextExtensions
    {
        public static void SetDocumentContext(this DependencyObject element, DocumentContext value)
        {
            Attrubutes.SetDocumentContext(element, value);
        }

        public static DocumentContext GetDocumentContext(this DependencyObject element)
        {
            return Attrubutes.GetDocumentContext(element);
        }
    }
}
