/*
 * Drives the start screen. It lists recent projects from the editor configuration and creates or
 * opens a project folder through a main window factory. Each opened folder moves to the front of
 * the saved recent list. Version reports the version of the assembly that contains MainViewModel.
 */
namespace UrhoSharpEditor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Forms;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using Model;
    using View;

    public partial class StartScreenViewModel: ViewModelBase
    {
        private readonly EditorConfiguration _configuration;
        private readonly IMainWindowFactory _mainWindowFactory;
        private List<RecentProjectViewModel> _recentProjects;

        public StartScreenViewModel(IMainWindowFactory mainWindowFactory, EditorConfiguration configuration)
        {
            _mainWindowFactory = mainWindowFactory;
            _configuration = configuration;
            OpenProjectCommand = new RelayCommand(OpenProject);
            NewProjectCommand = new RelayCommand(() => NewProject(false));
            NewProjectWithContentCommand = new RelayCommand(() => NewProject(true));
            ReloadRecentProjects();
        }

        public ICommand NewProjectCommand { get; }

        public ICommand NewProjectWithContentCommand { get; }

        public Version Version => typeof(MainViewModel).Assembly.GetName().Version;

        public ICommand OpenProjectCommand { get; }

        public List<RecentProjectViewModel> RecentProjects
        {
            get { return _recentProjects; }
            set { Set(() => RecentProjects, ref _recentProjects, value); }
        }

        /// <summary>
        /// Rebuilds the whole list from configuration, one view model per saved path; assigning a
        /// new list raises the change notification.
        /// </summary>
        private void ReloadRecentProjects()
        {
            RecentProjects = _configuration.StartScreenConfiguration.RecentProjects.Select(a => new RecentProjectViewModel(a, _mainWindowFactory)).ToList();
        }

        /// <summary>
        /// Only the folder of the chosen file is used, and the file name itself, urhosharp.json by
        /// default, is discarded. Content is added after the window opens and the project is
        /// registered.
        /// </summary>
        private void NewProject(bool addContent)
        {
            var dialog = new SaveFileDialog();
            dialog.FileName = "urhosharp.json";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var folder = Path.GetDirectoryName(dialog.FileName);
                if (!string.IsNullOrWhiteSpace(folder))
                {

                    _mainWindowFactory.CreateMainWindow(folder);
                    RegisterProject(folder);
                    if (addContent)
                    {
                        AddContent(folder);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the path to the front without duplicating it. With [A, B, C], registering B gives
        /// [B, A, C], and registering a new D gives [D, A, B, C]. The configuration is then saved
        /// and the list rebuilt.
        /// </summary>
        private void RegisterProject(string projectPath)
        {
            
            var recentProjects = _configuration.StartScreenConfiguration.RecentProjects;
            recentProjects.Remove(projectPath);
            recentProjects.Insert(0, projectPath);
            _configuration.SaveConfigs();
            ReloadRecentProjects();
        }

        private void OpenProject()
        {
            // The browser starts in the process's current directory and hides the new-folder
            // button.
            var dialog = new FolderBrowserDialog();
            dialog.ShowNewFolderButton = false;
            dialog.SelectedPath = Directory.GetCurrentDirectory();
            if(dialog.ShowDialog() == DialogResult.OK)
            {
                var folder = dialog.SelectedPath;
                if (!string.IsNullOrWhiteSpace(folder))
                {
                    _mainWindowFactory.CreateMainWindow(folder);
                    RegisterProject(folder);
                }
            }
        }

        
    }
}
