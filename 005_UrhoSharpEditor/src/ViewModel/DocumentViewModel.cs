/*
 * Base for editor document view models, holding the project and the document context; FullFileName
 * joins the project folder with the context's relative file name.
 */
using System.IO;
using GalaSoft.MvvmLight;
using UrhoSharpEditor.Model;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.ViewModel
{
	public class DocumentViewModel : ViewModelBase
	{
		private readonly DocumentContext _context;
		private readonly ProjectDocument _project;

		public DocumentViewModel(ProjectDocument project, DocumentContext context)
		{
			_project = project;
			_context = context;
		}
		

		public string FullFileName => Path.Combine(_project.ProjectFolder, _context.FileName);

		public ProjectDocument Project => _project;

		public DocumentContext Context => _context;
	}
}
