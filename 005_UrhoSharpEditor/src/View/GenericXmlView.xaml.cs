/*
 * Shows a TextDocumentViewModel's text in a plain TextBox. The text is copied once each time the
 * DataContext changes.
 */
using System.Windows.Controls;
using System.Windows;
using UrhoSharpEditor.ViewModel;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for GenericXmlView.xaml
    /// </summary>
    public partial class GenericXmlView : UserControl
    {
        public GenericXmlView()
        {
            InitializeComponent();

            DataContextChanged += HandleDataContextChanged;
        }

        private TextDocumentViewModel ViewModel
        {
            get { return DataContext as TextDocumentViewModel; }
        }

        void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                // This is a one-way copy. If the DataContext is not a TextDocumentViewModel, the
                // old text stays.
                _textBox.Text = ViewModel.Text;
            }
        }
    }
}
