/*
 * Creates a font preview. The path is the project folder combined with the context's file name,
 * and an absolute FileName replaces the folder entirely, as Path.Combine does. The context itself
 * becomes the data context.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System.IO;
    using System.Windows.Controls;
    using Model;
    using View;
    
    public class FontViewFactory : IViewFactory
    {
        private readonly DocumentContext _context;
        private readonly ProjectDocument _project;
        public FontViewFactory(DocumentContext context, ProjectDocument project)
        {
            _context = context;
            _project = project;
        }
        public Control CreateView()
        {
            return new FontView(Path.Combine(_project.ProjectFolder, _context.FileName))
            {
                DataContext = _context,
            };
        }
    }
}
