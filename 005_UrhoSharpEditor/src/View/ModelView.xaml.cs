/*
 * Shows a preview of an Urho3D model file inside a WindowsFormsHost. Each time the data context
 * changes, the file named by the view model is read, converted to a Y-up preview control and
 * placed in the host, replacing any earlier preview. Any failure is reported in an error message
 * box, and the host is left as it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Toe.ContentPipeline;
using Toe.ContentPipeline.Preview;
using Toe.ContentPipeline.Urho3d;
using UrhoSharpEditor.ViewModel;
using UrhoSharpEditor.Model;
using UrhoSharpEditor.View;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for ModelView.xaml
    /// </summary>
    public partial class ModelView : UserControl
    {

        public ModelView()
        {
            InitializeComponent();
            DataContextChanged += HandleDataContextChanged;
        }

        private DocumentViewModel ViewModel
        {
            get { return DataContext as DocumentViewModel; }
        }

        private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The model is read from disk again on every data-context change, so no preview is
                // cached between switches.
                var control = new Urho3DMdlFileFormat().Read(ViewModel.FullFileName)
                    .Preview()
                    .YUp();
                _hostControl.Child = control;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.ToString(), exc.Message, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
