// Stand-in of AvalonEdit's document namespace (AvalonEdit is not served), which the editor's views import: the text
// a TextEditor shows.
namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        public string Text { get; set; }
    }
}
