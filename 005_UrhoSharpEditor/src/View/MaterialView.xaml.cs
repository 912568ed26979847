/*
 * Shows a material preview by hosting a WinForms panel inside the WPF control and giving that
 * panel's native handle to the view model's Urho application. Each time the data context changes,
 * the panel's handle is passed on and the application is started on it. A NullReferenceException
 * thrown while starting is caught, and the application is then disposed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using UrhoSharpEditor.ViewModel;
using System.Windows.Forms.Integration;
using System.Threading.Tasks;
using UserControl = System.Windows.Controls.UserControl;
using Panel = System.Windows.Forms.Panel;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for MaterialView.xaml
    /// </summary>
    public partial class MaterialView : UserControl
    {
        /// <summary>
        /// Fills the WindowsFormsHost, and its native window is the surface Urho renders into.
        /// </summary>
        private Panel _urhoSurface;
        public MaterialView()
        {
            InitializeComponent();
            DataContextChanged += HandleDataContextChanged;
            _urhoSurface = new Panel { Dock = DockStyle.Fill };
            _host.Child = _urhoSurface; 
            Loaded += HandleLoaded;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
        }

        private MaterialViewModel ViewModel
        {
            get { return DataContext as MaterialViewModel; }
        }

        private async void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _urhoSurface.Focus();
            // Reading Handle makes WinForms create the native window if it does not exist yet, so
            // the check normally passes.
            if (_urhoSurface.Handle != System.IntPtr.Zero)
            {
                // The rest of the handler then runs later on the UI thread, after the data-context
                // change has finished.
                await Task.Yield();
                ViewModel.WindowHandle = _urhoSurface.Handle;
                try
                {
                    ViewModel.App.Run();
                }
                catch (System.NullReferenceException)
                {
                    ViewModel.App?.Dispose();
                }
            }

        }
    }
}
