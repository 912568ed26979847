/*
 * Backs the toolbar's start button, which runs the compiled scripts with the current scene in a
 * separate UrhoSharpPlayer.exe process.
 */
namespace UrhoSharpEditor.ViewModel
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using Model;

    public class ToolbarViewModel : ViewModelBase
    {
        private readonly ProjectDocument _project;
        private readonly SceneViewModel _sceneViewModel;

        public ToolbarViewModel(ProjectDocument project, SceneViewModel sceneViewModel)
        {
            _project = project;
            _sceneViewModel = sceneViewModel;

            StartSceneCommand = new RelayCommand(StartScene, CanStartScene);

        }

        public ICommand StartSceneCommand { get; set; }

        /// <summary>
        /// The command stays disabled until compilation has set a binary file name.
        /// </summary>
        private bool CanStartScene()
        {
            return _sceneViewModel.BinaryFileName != null;
        }

        private async void StartScene()
        {
            string binaryFile = null;
            try
            {
                binaryFile = _sceneViewModel.BinaryFileName;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Can't compile scripts", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }


            var sceneName = _sceneViewModel.SceneFileName;

            var info = new ProcessStartInfo("UrhoSharpPlayer.exe");

            // Each value is wrapped in quotes so paths with spaces stay whole. DataFolder
            // C:\Game\Data, a null scene and binary out.dll give -data="C:\Game\Data" -scene=""
            // -lib="out.dll".
            info.Arguments = $"-data=\"{_project.DataFolder}\" -scene=\"{sceneName}\" -lib=\"{binaryFile}\"";
            
            // Start returns once the player process is launched, and the editor does not wait for
            // it.
            Process.Start(info);

        }
    }
}
