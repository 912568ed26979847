/*
 * Copies the editor's template content into a fresh temp folder, compiles its scripts with the
 * on-the-fly compiler, and starts the player assembly as a separate dotnet process on the compiled
 * library. The player's first output line is checked, its standard input is closed so that it
 * stops, and the rest of its output is checked after it exits with code 0.
 */
namespace GamesGraphicsMedia.Tests.UrhoSharpEditor
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using global::UrhoSharpEditor.Model;
    using Xunit;

    public class EditorProgramTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "EditorProgramTests", Path.GetRandomFileName());

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// A project made by "New project with content" compiles on the fly, and the player that the toolbar starts
        /// runs its game until its console closes.
        /// </summary>
        [Fact]
        public async Task PlayerRunsTheSampleGameOfANewProject()
        {
            // The content folder is found relative to this source file's path, as it was at
            // compile time.
            CopyFolder(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "005_UrhoSharpEditor", "Content"), _folder);
            var project = new ProjectDocument(_folder);
            var library = await new OnTheFlyCompilator(new CodeFolder(project)).CompileScripts(project.Options);

            var player = Process.Start(new ProcessStartInfo(
                Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet",
                $"\"{typeof(global::UrhoSharpPlayer.Program).Assembly.Location}\" -data=\"{project.DataFolder}\" -scene=\"\" -lib=\"{library}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            var started = player.StandardOutput.ReadLine();
            // Closing standard input is what ends the player's run.
            player.StandardInput.Close();
            // Reads the remaining output until the player exits.
            var stopped = player.StandardOutput.ReadToEnd();
            player.WaitForExit();

            Assert.Equal(0, player.ExitCode);
            Assert.StartsWith("UrhoSharpPlayer: running SampleGame.Game from " + library, started);
            Assert.Contains("showing scene Sample with nodes Light, Box, Camera", stopped);
        }

        /// <summary>
        /// The compiler fills in the path of this source file.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null) => path;

        private static void CopyFolder(string source, string target)
        {
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(target, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                // Keeps each file's path relative to the source folder; File.Copy throws if a
                // target file already exists.
                File.Copy(file, copy);
            }
        }
    }
}
