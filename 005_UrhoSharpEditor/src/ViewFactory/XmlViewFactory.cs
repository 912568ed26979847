/*
 * Picks an editor for an XML file by its root element.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Controls;
    using System.Xml.Linq;
    using Model;
    using View;
    using ViewModel;

    public class XmlViewFactory : IViewFactory
    {
        private readonly DocumentContext _context;
        private readonly ProjectDocument _projectDocument;
        public XmlViewFactory(DocumentContext context, ProjectDocument projectDocument)
        {
            _context = context;
            _projectDocument = projectDocument;
        }
        /// <summary>
        /// The file is parsed from the project folder, and the root's local name, without its
        /// namespace, is compared case-sensitively, so &lt;material&gt; gets the material editor.
        /// Failures such as a missing or malformed file are traced. Both failures and any other
        /// root fall back to the generic XML text view, so bad XML still opens as text.
        /// </summary>
        public Control CreateView()
        {
            try
            {
                var doc = XDocument.Load(Path.Combine(_projectDocument.ProjectFolder, _context.FileName));
                var rootName = doc.Root.Name.LocalName;

                switch (rootName)
                {
                    case "material":
                        return new MaterialView
                        {
                            DataContext = new MaterialViewModel(_projectDocument, _context),
                        };
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
            
             return new GenericXmlView
            {
                DataContext = new TextDocumentViewModel(_projectDocument, _context),
            };

        }
    }
}
