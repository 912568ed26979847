/*
 * Start screen window whose XAML bindings resolve against the StartScreenViewModel passed in as
 * DataContext.
 */
using System.Windows;
using UrhoSharpEditor.ViewModel;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for StartScreen.xaml
    /// </summary>
    public partial class StartScreen : Window
    {
        public StartScreen(StartScreenViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
