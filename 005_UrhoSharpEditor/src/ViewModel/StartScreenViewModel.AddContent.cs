namespace UrhoSharpEditor.ViewModel
{
    using System;
    using System.IO;

    public partial class StartScreenViewModel
    {
        private const string ContentPrefix = "Content/";

        /// <summary>
        /// Writes the sample content into a new project folder: a game script deriving from Urho.Application, which the
        /// generated solutions and the player start, and the scene and material it shows under Data. Files already
        /// there are kept.
        /// </summary>
        private void AddContent(string folder)
        {
            var assembly = typeof(StartScreenViewModel).Assembly;
            foreach (var name in assembly.GetManifestResourceNames())
            {
                var relativePath = name.Replace('\\', '/');
                if (!relativePath.StartsWith(ContentPrefix, StringComparison.Ordinal))
                {
                    continue;
                }

                var fileName = Path.Combine(folder, relativePath.Substring(ContentPrefix.Length).Replace('/', Path.DirectorySeparatorChar));
                if (File.Exists(fileName))
                {
                    continue;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                using (var resource = assembly.GetManifestResourceStream(name))
                using (var file = File.Create(fileName))
                {
                    resource.CopyTo(file);
                }
            }
        }
    }
}
