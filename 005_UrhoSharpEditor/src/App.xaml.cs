/*
 * Builds the Autofac container for the editor, then opens either the start screen or one main
 * window per project folder given on the command line. Types registered with SingleInstance are
 * shared by the whole application. Types registered per lifetime scope get one instance per scope.
 * The StartScreen has no lifetime given, so it is built fresh on each resolve. The container also
 * registers itself, so components can resolve it. Startup has to finish registering before it
 * builds the container and before any window is resolved.
 */
using System.Windows;
using UrhoSharpEditor.View;
using UrhoSharpEditor.ViewModel;
using Autofac;
using Mono.Options;
using System.Linq;
using System;
using UrhoSharpEditor.ViewFactory;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static IContainer _container;

        public void ApplicationStartup(object sender, StartupEventArgs args)
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<DocumentViewRegistry>().As<IDocumentViewRegistry>().InstancePerLifetimeScope();
            builder.RegisterType<FileViewModelFactory>().InstancePerLifetimeScope();

            builder.RegisterType<StartScreen>();
            builder.RegisterType<StartScreenViewModel>().SingleInstance();

            builder.RegisterType<MainWindowFactory>().As<IMainWindowFactory>().SingleInstance();
            builder.RegisterType<MainWindow>().InstancePerLifetimeScope();
            builder.RegisterType<MainViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<AssetsViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<ToolbarViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<SceneViewModel>().InstancePerLifetimeScope();

            builder.RegisterType<EditorConfiguration>().SingleInstance();
            builder.RegisterType<AssetHandler>().InstancePerLifetimeScope();
            builder.RegisterType<SolutionGenerator>().InstancePerLifetimeScope();
            builder.RegisterType<CodeFolder>().InstancePerLifetimeScope();
            builder.RegisterType<OnTheFlyCompilator>().InstancePerLifetimeScope();
            builder.RegisterType<ProjectFolderWatcher>().InstancePerLifetimeScope();
            builder.RegisterType<ApplicationIsolationBox>().InstancePerLifetimeScope();
            builder.RegisterType<UIContext>().InstancePerLifetimeScope();

            _container = builder.Build();

            // Registers the built container in itself, so any component can take an IContainer
            // dependency and resolve further services.
            var outerBuilder = new ContainerBuilder();
            outerBuilder.RegisterInstance(_container);
            outerBuilder.Update(_container);

            // The option set defines no options, so Parse returns every argument as an unprocessed
            // extra. Skip(1) drops the executable path. For example, "Editor.exe folderA folderB"
            // yields two project folders.
            var options = new OptionSet();
            var projectFolders = options.Parse(Environment.GetCommandLineArgs().Skip(1));

            if (projectFolders.Count == 0)
            {
                MainWindow = _container.Resolve<StartScreen>();
                MainWindow.Show();
            }
            else
            {
                var factory = _container.Resolve<IMainWindowFactory>();
                // Each folder gets its own main window through the factory, so several projects
                // can be open at once.
                foreach (var projectFolder in projectFolders)
                {
                    factory.CreateMainWindow(projectFolder);
                }
            }

            // The application exits when the last window closes, whether that is the start screen
            // or the final project window.
            ShutdownMode = ShutdownMode.OnLastWindowClose;
        }
    }
}
