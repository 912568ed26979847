/*
 * Opens one main window per project folder, and a second request for the same folder brings the
 * existing window to the front. Each window gets its own ProjectDocument and an Autofac child
 * lifetime scope that has that project registered. MainWindow is resolved from that scope, so its
 * dependencies receive this project. Closing the window disposes the project and frees the folder
 * for a new window. If setup fails, the error is shown and whatever was already created is
 * disposed or closed.
 */
using System;
using System.Collections.Generic;
using Autofac;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.View
{
    public class MainWindowFactory : IMainWindowFactory
    {
        private readonly IContainer _container;
        private readonly object _gate = new object();
        /// <summary>
        /// Maps the folder string, compared exactly, to its open window; reads and writes happen
        /// under _gate.
        /// </summary>
        private readonly Dictionary<string, MainWindow> _openWindows = new Dictionary<string, MainWindow>();

        public MainWindowFactory(IContainer container)
        {
            _container = container;
        }

        public void CreateMainWindow(string folder)
        {
            ProjectDocument project = null;
            MainWindow window = null;
            try
            {
                lock (_gate)
                {
                    if (_openWindows.TryGetValue(folder, out window))
                    {
                        window.Activate();
                        return;
                    }
                    project = new ProjectDocument(folder);
                    // The child scope makes this ProjectDocument instance resolvable for
                    // everything built for this one window.
                    var scope = _container.BeginLifetimeScope(a =>
                    {
                        a.RegisterInstance(project);
                    });
                    project.Scope = scope;
                    window = scope.Resolve<MainWindow>();
                    // Removal also takes _gate, so cleanup on close does not race a new open of
                    // the same folder.
                    window.Closed += (s, a) =>
                    {
                        project.Dispose();
                        lock (_gate)
                        {
                            if (_openWindows.ContainsKey(folder))
                                _openWindows.Remove(folder);
                        }
                    };
                    window.Show();
                    // Recorded only after Show returns, so a window that fails to show never
                    // appears in the map.
                    _openWindows[folder] = window;
                }


            }
            catch (Exception e)
            {
                // If the failure came after resolution, closing the window also raises Closed,
                // which disposes the project again and removes the folder entry if it is there.
                System.Windows.MessageBox.Show(e.ToString(), e.Message, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                project?.Dispose();
                window?.Close();
            }
        }
    }
}
