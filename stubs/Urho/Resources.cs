// Stand-in of the Urho engine binding: resources. The cache finds files below the resource folders of the
// application options (plus the engine's own stock UI style and font), loads each once and returns the same
// named object on every request; a missing resource gives null. Materials keep techniques and parameters.
namespace Urho.Resources
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Urho.Gui;
    using Urho.IO;

    /// <summary>
    /// Get keys the cache by resource type and name, so one name requested as two types gives two
    /// separate objects. A found file is read whole and passed to that type's Load. A false Load,
    /// like an unknown name, is not cached and is tried again on the next request.
    /// </summary>
    public class Resource
    {
        public string Name { get; set; }
        /// <summary>The file the resource was loaded from; null for the engine's stock resources.</summary>
        public string FilePath { get; set; }

        public bool Load(MemoryBuffer source) => Load(source.Data);

        internal virtual bool Load(byte[] data) => true;
    }

    public class XmlFile : Resource
    {
        public System.Xml.Linq.XDocument Document { get; private set; }

        internal override bool Load(byte[] data)
        {
            Document = System.Xml.Linq.XDocument.Load(new MemoryStream(data));
            return true;
        }
    }

    public class ResourceCache
    {
        static readonly string[] StockResources = { "UI/DefaultStyle.xml", "Fonts/Anonymous Pro.ttf" };
        readonly Dictionary<string, Resource> resources = new Dictionary<string, Resource>();
        readonly ApplicationOptions options;

        public ResourceCache(ApplicationOptions options)
        {
            this.options = options;
        }

        public XmlFile GetXmlFile(string name, bool sendEventOnFailure = true) => Get<XmlFile>(name, sendEventOnFailure);

        public Font GetFont(string name, bool sendEventOnFailure = true) => Get<Font>(name, sendEventOnFailure);

        public Material GetMaterial(string name, bool sendEventOnFailure = true) => Get<Material>(name, sendEventOnFailure);

        public Model GetModel(string name, bool sendEventOnFailure = true) => Get<Model>(name, sendEventOnFailure);

        /// <summary>Full path of a resource file below the resource folders, or null.</summary>
        public string GetResourceFileName(string name)
        {
            foreach (string folder in options.ResourcePaths ?? new string[0])
            {
                string path = Path.Combine(folder, name);
                if (File.Exists(path))
                    return path;
            }
            return null;
        }

        T Get<T>(string name, bool sendEventOnFailure) where T : Resource, new()
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (resources)
            {
                string key = typeof(T).Name + ":" + name;
                if (resources.TryGetValue(key, out Resource found))
                    return (T)found;
                string path = GetResourceFileName(name);
                var resource = new T { Name = name, FilePath = path };
                // Stock names with no file still succeed but are never loaded, so their
                // XmlFile.Document stays null; Urho reads them from its own data.
                if (path == null ? Array.IndexOf(StockResources, name) < 0 : !resource.Load(File.ReadAllBytes(path)))
                {
                    if (sendEventOnFailure)
                        Log.Write(LogLevel.Error, "Could not find resource " + name);
                    return null;
                }
                resources[key] = resource;
                return resource;
            }
        }
    }
}

namespace Urho
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Urho.Resources;

    public class Model : Resource { }

    /// <summary>Material: technique names and shader parameters, from XML or set by code.</summary>
    public class Material : Resource
    {
        readonly List<string> techniques = new List<string>();
        readonly Dictionary<string, object> shaderParameters = new Dictionary<string, object>();

        public IReadOnlyList<string> Techniques => techniques;
        public IReadOnlyDictionary<string, object> ShaderParameters => shaderParameters;

        public static Material FromColor(Color color)
        {
            var material = new Material();
            material.techniques.Add("Techniques/NoTexture.xml");
            material.SetShaderParameter("MatDiffColor", color);
            return material;
        }

        public void SetShaderParameter(string name, float value) => shaderParameters[name] = value;

        public void SetShaderParameter(string name, Color value) => shaderParameters[name] = value;

        internal override bool Load(byte[] data)
        {
            XElement root = XDocument.Load(new System.IO.MemoryStream(data)).Root;
            if (root == null || root.Name != "material")
                return false;
            techniques.AddRange(root.Elements("technique").Select(t => (string)t.Attribute("name")));
            foreach (XElement parameter in root.Elements("parameter"))
                shaderParameters[(string)parameter.Attribute("name")] = (string)parameter.Attribute("value");
            return true;
        }
    }
}

namespace Urho.IO
{
    using System;

    public class MemoryBuffer
    {
        public MemoryBuffer(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }

    /// <summary>The engine log: written to standard error.</summary>
    public static class Log
    {
        public static void Write(LogLevel level, string message) => Console.Error.WriteLine(level.ToString().ToUpperInvariant() + ": " + message);
    }
}
