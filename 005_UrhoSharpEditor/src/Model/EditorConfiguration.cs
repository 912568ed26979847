namespace UrhoSharpEditor.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Newtonsoft.Json;

    /// <summary>
    /// Per-user editor settings, kept as JSON in a folder under the user's application data. A
    /// new instance reads the file when it exists; SaveConfigs writes it back.
    /// </summary>
    public class EditorConfiguration
    {
        private readonly string _fileName;

        public EditorConfiguration() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UrhoSharpEditor"))
        {
        }

        public EditorConfiguration(string folder)
        {
            _fileName = Path.Combine(folder, "configuration.json");
            if (File.Exists(_fileName))
            {
                JsonConvert.PopulateObject(File.ReadAllText(_fileName, Encoding.UTF8), this);
            }
        }

        public StartScreenConfiguration StartScreenConfiguration { get; set; } = new StartScreenConfiguration();

        public void SaveConfigs()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
            JsonConvert.SerializeObject(this, Formatting.Indented).WriteAllText(_fileName);
        }
    }

    /// <summary>
    /// Start screen settings: project folders, most recently opened first.
    /// </summary>
    public class StartScreenConfiguration
    {
        public List<string> RecentProjects { get; set; } = new List<string>();
    }
}
