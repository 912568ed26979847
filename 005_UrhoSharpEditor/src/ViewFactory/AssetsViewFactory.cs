/*
 * Creates the assets panel. Each call makes a new AssetsView bound to the same shared
 * AssetsViewModel, so all such views show one state.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System.Windows.Controls;
    using View;
    using ViewModel;

    public class AssetsViewFactory : IViewFactory
    {
        private readonly AssetsViewModel _viewModel;

        public AssetsViewFactory(AssetsViewModel viewModel)
        {
            _viewModel = viewModel;
        }
        public Control CreateView()
        {
            return new AssetsView()
            {
                DataContext = _viewModel,
            };
        }
    }
}
