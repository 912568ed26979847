/*
 * Shows a TextDocumentViewModel's text in a code editor control. The text is copied in whenever
 * the DataContext changes.
 */
using System.Windows;
using System.Windows.Controls;
using UrhoSharpEditor.ViewModel;
using Microsoft.CodeAnalysis.CSharp;
using ICSharpCode.AvalonEdit.Document;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for CodeEditor.xaml
    /// </summary>
    public partial class CodeEditor : UserControl
    {
        public CodeEditor()
        {
            InitializeComponent();

            DataContextChanged += HandleDataContextChanged;
        }

        private TextDocumentViewModel ViewModel
        {
            get { return DataContext as TextDocumentViewModel; }
        }

        /// <summary>
        /// The copy runs only when the DataContext changes; nothing here syncs the text afterwards.
        /// A DataContext of another type leaves the previous text in place.
        /// </summary>
        void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                codeEditor.Text = ViewModel.Text;
            }
        }
    }
}
