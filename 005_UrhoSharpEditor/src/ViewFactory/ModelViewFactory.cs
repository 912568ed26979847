/*
 * Creates a model document view. Each call builds a new ModelView whose data context is a new
 * DocumentViewModel for the stored project and context, so views made here never share a view
 * model instance.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System.Windows.Controls;
    using Model;
    using View;
    using ViewModel;

    public class ModelViewFactory : IViewFactory
    {
        private readonly DocumentContext _context;
        private readonly ProjectDocument _projectDocument;

        public ModelViewFactory(DocumentContext context, ProjectDocument projectDocument)
        {
            _context = context;
            _projectDocument = projectDocument;
        }
        public Control CreateView()
        {
            return new ModelView
            {
                DataContext = new DocumentViewModel(_projectDocument, _context),
            };
        }
    }
}
