/*
 * Backs the scene panel: it hosts the engine surface, compiles the project's scripts, collects
 * compiler text into Output and launches the compiled result in the isolation box.
 * SetWindowsFormsHost starts the chain by creating a panel and starting compilation. The
 * continuation then stores BinaryFileName and launches the box on the UI thread, with the panel's
 * handle as the render window. Movement flags and scene commands go straight to the box.
 */
namespace UrhoSharpEditor.ViewModel
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using GalaSoft.MvvmLight;
    using Model;
    using Urho;

    public class SceneViewModel : ViewModelBase, IDisposable
    {
        private readonly ApplicationIsolationBox _box;
        private readonly OnTheFlyCompilator _compilator;
        private readonly UIContext _context;
        private readonly ProjectDocument _project;
        private readonly ProjectFolderWatcher _watcher;
        public string _binaryFileName;
        private string _output;
        
        private string _sceneFileName;
        private Panel _urhoSurface;
        private WindowsFormsHost _windowsFormsHost;

        /// <summary>
        /// Compiler output, error and input text all append to Output through the three handlers
        /// subscribed here.
        /// </summary>
        public SceneViewModel(ProjectDocument project, OnTheFlyCompilator compilator, ApplicationIsolationBox box, ProjectFolderWatcher watcher, UIContext context)
        {
            _project = project;
            _compilator = compilator;
            _compilator.ErrorDataReceived += ErrorDataReceived;
            _compilator.InputDataReceived += InputDataReceived;
            _compilator.OutputDataReceived += OutputDataReceived;
            _box = box;
            _watcher = watcher;
            _context = context;

            _watcher.CodeChange += CodeChange;

            Options = new ApplicationOptions(project.DataFolder);
        }

        

        /// <summary>
        /// Set raises PropertyChanged only when the value changes, so bound views refresh on each
        /// appended line.
        /// </summary>
        public string Output
        {
            get { return _output; }
            set { Set(() => Output, ref _output, value); }
        }
        public string BinaryFileName
        {
            get { return _binaryFileName; }
            set { Set(() => BinaryFileName, ref _binaryFileName, value); }
        }
        public string SceneFileName
        {
            get { return _sceneFileName; }
            set { Set(() => SceneFileName, ref _sceneFileName, value); }
        }

        public ApplicationOptions Options { get; }

        public bool MoveForward
        {
            get { return _box.MoveForward; }
            set
            {
                _box.MoveForward = value;
            }
        }
        public bool MoveBackwards
        {
            get { return _box.MoveBackwards; }
            set
            {
                _box.MoveBackwards = value;
            }
        }
        public bool MoveLeft
        {
            get { return _box.MoveLeft; }
            set
            {
                _box.MoveLeft = value;
            }
        }
        public bool MoveRight
        {
            get { return _box.MoveRight; }
            set
            {
                _box.MoveRight = value;
            }
        }


        /// <summary>
        /// Stops the engine through the box's Exit, which does nothing if no agent was launched.
        /// </summary>
        public void Dispose()
        {
            _box?.Exit();
        }

        

        /// <summary>
        /// Runs as a continuation of the compile task, off the UI thread. task.Result rethrows a
        /// compilation failure, which is shown in a message box on the UI thread.
        /// </summary>
        private void HandleCompilationResult(Task<string> task)
        {
            try
            {
                BinaryFileName = task.Result;
                // Invoke blocks this continuation until the launch on the UI thread returns.
                _context.Dispatcher.Invoke(() =>
                {
                    _box.LaunchBox(BinaryFileName, _urhoSurface.Handle);
                });
            }
            catch (Exception e)
            {
                _context.Dispatcher.Invoke(() => MessageBox.Show(e.ToString(), e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error));
            }
        }
        private void CodeChange(object sender, FileSystemEventArgs e)
        {
        }

        private void ErrorDataReceived(object sender, CompilerEventArgs e)
        {
            // Output starts null, and concatenating null yields the text alone, so a first line
            // "Build started" makes Output "Build started" followed by a newline.
            Output += e.Data + Environment.NewLine;
        }
        private void InputDataReceived(object sender, CompilerEventArgs e)
        {
            Output += e.Data + Environment.NewLine;
        }
        private void OutputDataReceived(object sender, CompilerEventArgs e)
        {
            Output += e.Data + Environment.NewLine;
        }

        /// <summary>
        /// The panel exists before compilation starts, so the continuation can read its Handle.
        /// Focusing the host and then the panel leaves keyboard focus on the surface.
        /// </summary>
        public void SetWindowsFormsHost(WindowsFormsHost value)
        {
            _windowsFormsHost = value;
            _urhoSurface = new Panel {Dock = DockStyle.Fill};
            _windowsFormsHost.Child = _urhoSurface;
            _windowsFormsHost.Focus();
            _urhoSurface.Focus();
            _compilator.CompileScripts(_project.Options).ContinueWith(HandleCompilationResult);
        }

        

        /// <summary>
        /// The displayed name is read back from the box after loading rather than taken from the
        /// argument.
        /// </summary>
        public void OpenScene(string fileName)
        {
            _box.LoadScene(fileName);
            SceneFileName = _box.GetSceneName();
        }
        /// <summary>
        /// Clearing SceneFileName makes the next SaveScene go through the save-as dialog.
        /// </summary>
        public void NewScene()
        {
            _box.ResetScene();
            SceneFileName = null;
        }
        /// <summary>
        /// The dialog lists XML scene files and starts in the project's data folder.
        /// </summary>
        public void SaveAsScene()
        {
            var dlg = new SaveFileDialog
            {
                Filter = "Scene files | *.xml",
                DefaultExt = "xml",
                InitialDirectory = _project.DataFolder,
            };
            dlg.ShowDialog();
        }
        public void SaveScene()
        {
            if (string.IsNullOrWhiteSpace(SceneFileName))
            {
                SaveAsScene();
            }
        }
    }
}
