/*
 * Top-level view model of the main window. It exposes the project folder, the assets, scene and
 * toolbar view models, and the assembly version. It also offers three commands: Run reuses the
 * toolbar's StartSceneCommand, Build generates the solution files and starts the returned path,
 * and Exit closes the main window. The parameterless constructor leaves all of these null.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using UrhoSharpEditor.Model;
using UrhoSharpEditor.ViewFactory;

namespace UrhoSharpEditor.ViewModel
{
	public class MainViewModel : ViewModelBase
	{
		private readonly AssetHandler _handler;
		private readonly ProjectDocument _project;
		private readonly SolutionGenerator _solutionGenerator;
		private readonly Lazy<View.MainWindow> _window;

		public MainViewModel()
		{
				
		}

		public MainViewModel(ProjectDocument project, AssetsViewModel assets, SceneViewModel sceneViewModel,
			ToolbarViewModel toolbarViewModel, AssetHandler handler, Lazy<View.MainWindow> window, SolutionGenerator solutionGenerator)
		{
			_project = project;
			_handler = handler;
			_window = window;
			_solutionGenerator = solutionGenerator;
			ToolbarViewModel = toolbarViewModel;
			Scene = sceneViewModel;
			Assets = assets;
			BuildCommand = new RelayCommand(Build);
			RunCommand = ToolbarViewModel.StartSceneCommand;
		}

		public ICommand RunCommand { get; set; }

		public ICommand BuildCommand { get; set; }

		public string ProjectFolder => _project.ProjectFolder;

		public AssetsViewModel Assets { get; set; }

		public Version Version => typeof(MainViewModel).Assembly.GetName().Version;

		public SceneViewModel Scene { get; }
		public ToolbarViewModel ToolbarViewModel { get; }

		public ICommand ExitCommand
		{
			get
			{
				// A new command object is built on every read of this property.
				return new RelayCommand(Exit);
			}
		}

		private void Exit()
		{
			_window.Value.Close();
		}

		private void Build()
		{
			var solution = _solutionGenerator.GenerateFiles();
			// A null or blank result means there is nothing to open.
			if (!string.IsNullOrWhiteSpace(solution))
			{
				Process.Start(solution);
			}
		}
	}
}
