/*
 * One entry in the recent projects list. The project path doubles as the displayed Name, and
 * OpenProjectCommand asks the main window factory to open a window for that path.
 */
namespace UrhoSharpEditor.ViewModel
{
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using View;

    public class RecentProjectViewModel : ViewModelBase
    {
        private readonly IMainWindowFactory _mainWindowFactory;
        

        public RecentProjectViewModel(string path, IMainWindowFactory mainWindowFactory)
        {
            Name = path;
            _mainWindowFactory = mainWindowFactory;
            OpenProjectCommand = new RelayCommand(OpenProject);
        }


        public ICommand OpenProjectCommand { get; set; }

        public string Name { get; }

        private void OpenProject()
        {
            _mainWindowFactory.CreateMainWindow(Name);
        }
    }
}
