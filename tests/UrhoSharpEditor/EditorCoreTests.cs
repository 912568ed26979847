/*
 * Covers the editor core: project options written on first open and read on the next, on-the-fly
 * compiling of project scripts into a loadable library or a reported error, folder watching,
 * running the scene agent and the editor application, reading zero-terminated pak names, and
 * keeping the recent-projects list. Each test works under its own random folder in the temp
 * directory, and Dispose removes that folder if it exists. Until polls a value so that tests can
 * wait for work running on another thread, such as the agent's application starting and its camera
 * moving.
 */
namespace GamesGraphicsMedia.Tests.UrhoSharpEditor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using global::UrhoSharpEditor.Model;
    using global::UrhoSharpEditor.View;
    using global::UrhoSharpEditor.ViewModel;
    using Urho;
    using Xunit;

    public class EditorCoreTests : IDisposable
    {
        /// <summary>
        /// Dispose deletes this folder only if it exists.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "EditorCoreTests", Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void NewProjectFolderGetsOptionsThatASecondOpenReads()
        {
            var folder = Path.Combine(_folder, "My 3D Game");

            var created = new ProjectDocument(folder);
            var reopened = new ProjectDocument(folder);

            Assert.True(File.Exists(Path.Combine(folder, "urhosharp.json")));
            // Spaces in the folder name become underscores: "My 3D Game" gives "My_3D_Game".
            Assert.Equal("My_3D_Game", reopened.Options.DefaultNamespace);
            // The second open reads the stored ids and does not make new ones.
            Assert.Equal(created.Options.ProtableLibraryId, reopened.Options.ProtableLibraryId);
            Assert.Equal(created.Options.WixId, reopened.Options.WixId);
        }

        [Fact]
        public async Task CompilatorBuildsScriptsIntoALoadableLibrary()
        {
            var project = new ProjectDocument(_folder);
            File.WriteAllText(Path.Combine(_folder, "Game.cs"), "namespace Sample { public class Game : Urho.Application { public Game(Urho.ApplicationOptions options) : base(options) { } } }");
            Directory.CreateDirectory(Path.Combine(_folder, CodeFolder.Folder));
            // This file is not valid C#, so the build only succeeds if the code folder's files are
            // left out.
            File.WriteAllText(Path.Combine(_folder, CodeFolder.Folder, "Generated.cs"), "not C#");
            var compilator = new OnTheFlyCompilator(new CodeFolder(project));
            var inputs = new List<string>();
            compilator.InputDataReceived += (s, e) => inputs.Add(e.Data);

            var first = await compilator.CompileScripts(project.Options);
            var second = await compilator.CompileScripts(project.Options);

            // Game.cs is the only input reported, across both builds.
            Assert.Equal(new[] {Path.Combine(_folder, "Game.cs")}, inputs.Distinct());
            // Each build writes a library with a different path.
            Assert.NotEqual(first, second);
            var game = Assembly.LoadFrom(first).GetType("Sample.Game");
            Assert.True(game.IsSubclassOf(typeof(Urho.Application)));
        }

        [Fact]
        public async Task CompilatorReportsABrokenScript()
        {
            var project = new ProjectDocument(_folder);
            File.WriteAllText(Path.Combine(_folder, "Broken.cs"), "public class Broken { int x = }");
            var compilator = new OnTheFlyCompilator(new CodeFolder(project));
            var errors = new List<string>();
            compilator.ErrorDataReceived += (s, e) => errors.Add(e.Data);

            var exception = await Assert.ThrowsAsync<CompilationExeption>(() => compilator.CompileScripts(project.Options));

            Assert.Contains("Broken.cs(1,31): error CS1525", exception.ToString());
            // The first error event carries the same text as the exception.
            Assert.Equal(exception.ToString(), errors[0]);
        }

        [Fact]
        public async Task WatcherReportsANewFile()
        {
            var project = new ProjectDocument(_folder);
            var added = new TaskCompletionSource<string>();
            using (var watcher = new ProjectFolderWatcher(project))
            {
                // TrySetResult keeps the first reported path if the watcher raises more than one
                // change.
                watcher.StructureChange += (s, e) => added.TrySetResult(e.FullPath);
                File.WriteAllText(Path.Combine(project.DataFolder, "Level.xml"), "<scene/>");

                Assert.Same(added.Task, await Task.WhenAny(added.Task, Task.Delay(TimeSpan.FromSeconds(10))));
            }
            Assert.Equal(Path.Combine(project.DataFolder, "Level.xml"), await added.Task);
        }

        [Fact]
        public async Task AgentRunsTheEditorApplicationOnItsScene()
        {
            var project = new ProjectDocument(_folder);
            File.WriteAllText(Path.Combine(project.DataFolder, "Level.xml"), "<scene><node><attribute name=\"Name\" value=\"Box\" /></node></scene>");
            var agent = new Agent {AssetFolder = project.DataFolder};
            // LaunchApplication runs on a pool thread until Exit is called in the finally block;
            // the test awaits it at the end.
            var running = Task.Run(() => agent.LaunchApplication());
            try
            {
                // The application is read from the agent's private field and polled until it is
                // set.
                var renderer = (await Until(() => (Application)typeof(Agent).GetField("_application", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(agent))).Renderer;
                var camera = (await Until(() => renderer.GetViewport(0))).Camera.Node;

                agent.LoadScene("Level.xml");
                var loaded = renderer.GetViewport(0).Scene;
                var name = agent.GetSceneName();
                agent.MoveForward = true;
                // Waits until forward movement has taken the camera's z past -9.
                await Until(() => camera.Position.Z > -9f ? "moved" : null);
                // After the reset, the scene has no name and no Box node.
                agent.ResetScene();

                Assert.Equal("Level.xml", name);
                Assert.NotNull(loaded.GetChild("Box"));
                Assert.Null(agent.GetSceneName());
                Assert.Null(renderer.GetViewport(0).Scene.GetChild("Box"));
            }
            finally
            {
                agent.Exit();
            }
            await running;
        }

        [Fact]
        public void DraggingWithTheLeftButtonHeldTurnsTheCameraOnEveryFrame()
        {
            // The application is launched here and each frame is run by hand with RunFrame, so no
            // frame runs between the calls below.
            var application = new EditorApplication(new ApplicationOptions(new ProjectDocument(_folder).DataFolder));
            application.Launch();
            var camera = application.Renderer.GetViewport(0).Camera.Node;

            application.Input.RaiseMouseButtonDown(MouseButton.Left, 0, 0);
            application.Input.RaiseMouseMoved(50, 0);
            application.RunFrame(0.02f);
            application.Input.RaiseMouseMoved(100, 0);
            application.RunFrame(0.02f);
            application.Exit();

            // After the drag, the camera's rotation Y must equal that of a 10° yaw, to 4 decimal
            // places.
            Assert.Equal(new Quaternion(0, 10, 0).Y, camera.Rotation.Y, 4);
        }

        [Fact]
        public void PakEntryNamesReadAsUtf8()
        {
            // "Größe" has multi-byte UTF-8 characters, and reading stops at the zero byte, before
            // "next".
            var reader = new BinaryReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("Textures/Größe.png\0next")));

            Assert.Equal("Textures/Größe.png", global::UrhoSharpEditor.ExtensionMethods.ReadStringSZ(reader));
        }

        /// <summary>
        /// Polls up to 500 times 10 ms apart, about 5 seconds, then returns the value or throws
        /// TimeoutException if it is still null.
        /// </summary>
        private static async Task<T> Until<T>(Func<T> value) where T : class
        {
            for (var attempt = 0; attempt < 500 && value() == null; attempt++)
                await Task.Delay(10);
            return value() ?? throw new TimeoutException();
        }

        [Fact]
        public void SavedRecentProjectsComeBackInOrderAndAnEntryOpensItsFolder()
        {
            var configuration = new EditorConfiguration(_folder);
            // The second entry is added last, so the test checks that the order is kept and not
            // sorted.
            configuration.StartScreenConfiguration.RecentProjects.AddRange(new[] {"second", "first"});
            configuration.SaveConfigs();
            var windows = new WindowFactory();

            var entries = new EditorConfiguration(_folder).StartScreenConfiguration.RecentProjects
                .Select(path => new RecentProjectViewModel(path, windows)).ToList();
            // Executing the second entry's command opens the "first" project through the factory.
            entries[1].OpenProjectCommand.Execute(null);

            Assert.Equal(new[] {"second", "first"}, entries.Select(a => a.Name));
            Assert.Equal("first", windows.Opened);
        }

        /// <summary>
        /// Records the folder of the last window it was asked to open, in place of creating one.
        /// </summary>
        private class WindowFactory : IMainWindowFactory
        {
            public string Opened { get; private set; }

            public void CreateMainWindow(string folder)
            {
                Opened = folder;
            }
        }
    }
}
