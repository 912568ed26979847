/*
 * Creates a code editor for one document. Each CreateView call builds a fresh CodeEditor bound to
 * a new TextDocumentViewModel for the stored context and project, so each view gets its own view
 * model instance.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System.Windows.Controls;
    using View;
    using ViewModel;

    public class CodeViewFactory : IViewFactory
    {
        private readonly DocumentContext _context;
        private readonly Model.ProjectDocument _projectDocument;

        public CodeViewFactory(DocumentContext context, Model.ProjectDocument projectDocument)
        {
            _context = context;
            _projectDocument = projectDocument;
        }
        public Control CreateView()
        {
            return new CodeEditor()
            {
                DataContext = new TextDocumentViewModel(_projectDocument, _context),
            };
        }
    }
}
