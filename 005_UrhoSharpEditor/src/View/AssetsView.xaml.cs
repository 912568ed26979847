/*
 * Pushes the tree's selected item into the AssetsViewModel set as DataContext, whenever the
 * selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using UrhoSharpEditor.ViewModel;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for AssetsView.xaml
    /// </summary>
    public partial class AssetsView : UserControl
    {
        public AssetsView()
        {
            InitializeComponent();
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var viewModel = DataContext as AssetsViewModel;
            if (viewModel != null)
            {
                // An item that is not an asset view model is stored as null.
                viewModel.SelectedItem = e.NewValue as AbstractAssetViewModel;
            }
        }
    }
}
