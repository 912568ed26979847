/*
 * Loads the document's whole text once at construction when the file exists, leaving Text null
 * otherwise; setting Text raises change notification but writes nothing to disk.
 */
using System.IO;
using UrhoSharpEditor.Model;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.ViewModel
{
	public class TextDocumentViewModel : DocumentViewModel
	{
		private string _text;

		public TextDocumentViewModel(ProjectDocument project,  DocumentContext context) : base(project, context)
		{
			var fullFileName = Path.Combine(project.ProjectFolder, context.FileName);
			if (File.Exists(fullFileName))
			{
				Text = File.ReadAllText(fullFileName);
			}
		}

		public string Text
		{
			get => _text;
			set => Set(ref _text, value);
		}
	}
}
