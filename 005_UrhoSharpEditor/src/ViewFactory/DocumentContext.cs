/*
 * Describes one editor document by kind or by file name, serialized with Type written as its enum
 * name, and turns itself into a docked page. Both Create methods ask the registry for a factory,
 * build the view, wrap it in a titled page linked back to this context, and add it to the given
 * container. When no factory matches, nothing is added.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using View;
    using Xceed.Wpf.AvalonDock.Layout;

    public class DocumentContext
    {
        public DocumentContext()
        {
        }
        public DocumentContext(DocumentType type)
        {
            Type = type;
        }
        public DocumentContext(string fileName)
        {
            FileName = fileName;
        }
        [JsonConverter(typeof(StringEnumConverter))]
        public DocumentType Type { get; set; }
        public string FileName { get; set; }
    
        public void CreateDocument(IDocumentViewRegistry registry, LayoutDocumentPane layoutDocumentPane)
        {
            var factory = registry.ResolveFactory(this);
            if (factory != null)
            {
                var view = factory.CreateView();
                var page = new LayoutDocument() { Title = ToString() };
                page.SetDocumentContext(this);
                page.Content = view;

                layoutDocumentPane.Children.Add(page);
            }
        }
        public void CreateAnchorable(IDocumentViewRegistry registry, LayoutAnchorGroup group)
        {
            var factory = registry.ResolveFactory(this);
            if (factory != null)
            {
                var view = factory.CreateView();
                var page = new LayoutAnchorable() { Title = ToString() };
                page.SetDocumentContext(this);

                page.Content = view;
                group.Children.Add(page);
            }
        }

        /// <summary>
        /// The title is the file name when it is set, otherwise the type; with FileName null and
        /// Type Assets it reads "Assets".
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(FileName))
                return Type.ToString();
            return FileName;
        }
    }
}
