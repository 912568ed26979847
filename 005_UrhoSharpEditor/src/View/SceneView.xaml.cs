/*
 * Passes the view's WindowsFormsHost to a SceneViewModel once the control has loaded. If the data
 * context is not a SceneViewModel, nothing happens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using UrhoSharpEditor.ViewModel;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for SceneView.xaml
    /// </summary>
    public partial class SceneView : UserControl
    {
        public SceneView()
        {
            InitializeComponent();
            Loaded += CreateUrhoView;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the view is added to the tree
        /// again, so the host may be handed over repeatedly.
        /// </summary>
        private void CreateUrhoView(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SceneViewModel;
            viewModel?.SetWindowsFormsHost(_host);
        }
    }
}
