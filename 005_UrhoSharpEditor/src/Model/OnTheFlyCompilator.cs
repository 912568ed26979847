namespace UrhoSharpEditor.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.CodeAnalysis;
    using Microsoft.CodeAnalysis.CSharp;

    /// <summary>
    /// Compiles the project's scripts into a library the engine preview can load. Every build
    /// goes to a folder of its own, because a library already loaded cannot be overwritten.
    /// </summary>
    public class OnTheFlyCompilator
    {
        private readonly CodeFolder _codeFolder;

        public OnTheFlyCompilator(CodeFolder codeFolder)
        {
            _codeFolder = codeFolder;
        }

        public event EventHandler<CompilerEventArgs> ErrorDataReceived;
        public event EventHandler<CompilerEventArgs> InputDataReceived;
        public event EventHandler<CompilerEventArgs> OutputDataReceived;

        /// <summary>
        /// Runs on a worker thread. The task's result is the library's path; when the compiler
        /// reports errors the task fails with a CompilationExeption holding them.
        /// </summary>
        public Task<string> CompileScripts(ProjectOptions options)
        {
            return Task.Run(() => Compile(options));
        }

        private string Compile(ProjectOptions options)
        {
            var output = new StringBuilder();
            var errors = new List<string>();
            var binaryFileName = Path.Combine(Path.GetTempPath(), "UrhoSharpEditor", Guid.NewGuid().ToString("N"), options.ProjectName + ".dll");

            var trees = new List<SyntaxTree>();
            foreach (var script in _codeFolder.FindScripts())
            {
                var fileName = Path.Combine(_codeFolder.ProjectFolder, script);
                Raise(InputDataReceived, output, fileName);
                trees.Add(CSharpSyntaxTree.ParseText(File.ReadAllText(fileName), path: fileName, encoding: Encoding.UTF8));
            }

            var compilation = CSharpCompilation.Create(options.ProjectName, trees, GetReferences(),
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            Directory.CreateDirectory(Path.GetDirectoryName(binaryFileName));
            var result = compilation.Emit(binaryFileName);

            foreach (var diagnostic in result.Diagnostics.Where(d => d.Severity != DiagnosticSeverity.Hidden))
            {
                if (diagnostic.Severity == DiagnosticSeverity.Error)
                {
                    errors.Add(diagnostic.ToString());
                    Raise(ErrorDataReceived, output, diagnostic.ToString());
                }
                else
                {
                    Raise(OutputDataReceived, output, diagnostic.ToString());
                }
            }

            if (!result.Success)
            {
                throw new CompilationExeption(output.ToString(), errors);
            }

            Raise(OutputDataReceived, output, $"{options.ProjectName} -> {binaryFileName}");
            return binaryFileName;
        }

        private void Raise(EventHandler<CompilerEventArgs> handler, StringBuilder output, string line)
        {
            output.AppendLine(line);
            handler?.Invoke(this, new CompilerEventArgs(line));
        }

        /// <summary>
        /// Scripts see the running framework and the engine binding. .NET lists its framework
        /// assemblies in TRUSTED_PLATFORM_ASSEMBLIES; .NET Framework keeps them in its runtime
        /// folder.
        /// </summary>
        private static IEnumerable<MetadataReference> GetReferences()
        {
            var platform = (string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES");
            var files = platform != null
                ? platform.Split(Path.PathSeparator)
                : new[] {"mscorlib.dll", "System.dll", "System.Core.dll", "netstandard.dll"}.Select(name => Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), name));
            return files.Concat(new[] {typeof(Urho.Application).Assembly.Location})
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(file => MetadataReference.CreateFromFile(file));
        }
    }
}
