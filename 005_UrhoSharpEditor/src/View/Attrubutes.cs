/*
 * Defines an attached property that lets any DependencyObject carry a DocumentContext. Layout
 * documents use it to remember what they show. The default is null.
 */
using Xceed.Wpf.AvalonDock.Layout;
using UrhoSharpEditor.ViewFactory;
using System.Windows;

namespace UrhoSharpEditor.View
{
    public class Attrubutes : DependencyObject
    {
        public static readonly DependencyProperty DocumentContextProperty =
            DependencyProperty.RegisterAttached("DocumentContext", typeof(DocumentContext), typeof(Attrubutes), new PropertyMetadata(null));

        public static void SetDocumentContext(DependencyObject element, DocumentContext value)
        {
            element.SetValue(DocumentContextProperty, value);
        }

        public static DocumentContext GetDocumentContext(DependencyObject element)
        {
            // Returns null when the property was never set on the element.
            return (DocumentContext)element.GetValue(DocumentContextProperty);
        }
    }
}
