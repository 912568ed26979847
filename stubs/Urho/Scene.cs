// Stand-in of the Urho engine binding: scene graph. Nodes keep name, transform, children and components;
// components keep the values set on them (nothing is rendered). Scenes load the engine's scene XML.
namespace Urho
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Urho.Resources;

    /// <summary>
    /// Nodes form a tree through AddChild, which detaches a child from any former parent first, and
    /// they own the components they create or load. Scene.LoadXmlFromCache clears the scene first.
    /// LoadXml then reads the node's attributes, creates each component by type name, passes it the
    /// attribute strings and recurses into child nodes. Transforms stay local to the parent, and no
    /// world-space values are kept.
    /// </summary>
    public class Node
    {
        readonly List<Node> children = new List<Node>();
        readonly List<Component> components = new List<Component>();

        public Node(string name = "") { Name = name; }

        public string Name { get; set; }
        public Node Parent { get; private set; }
        public IReadOnlyList<Node> Children => children;
        public IReadOnlyList<Component> Components => components;
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; } = Quaternion.Identity;
        public Vector3 Scale { get; set; } = new Vector3(1, 1, 1);
        public bool Enabled { get; set; } = true;

        public Node CreateChild(string name = "")
        {
            var child = new Node(name);
            AddChild(child);
            return child;
        }

        public void AddChild(Node child)
        {
            child.Remove();
            children.Add(child);
            child.Parent = this;
        }

        public void Remove()
        {
            if (Parent != null)
            {
                Parent.children.Remove(this);
                Parent = null;
            }
        }

        public void RemoveAllChildren()
        {
            foreach (Node child in children.ToList())
                child.Remove();
        }

        public Node GetChild(string name, bool recursive = false)
        {
            foreach (Node child in children)
            {
                if (child.Name == name)
                    return child;
                Node found = recursive ? child.GetChild(name, true) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        public T CreateComponent<T>() where T : Component, new() => (T)AddComponent(new T());

        public T GetComponent<T>(bool recursive = false) where T : Component
        {
            T found = components.OfType<T>().FirstOrDefault();
            for (int i = 0; found == null && recursive && i < children.Count; i++)
                found = children[i].GetComponent<T>(true);
            return found;
        }

        /// <summary>Moves the node in its own (rotated) space.</summary>
        public void Translate(Vector3 delta) => Position += Rotation * delta;

        /// <summary>Turns the node so that its forward axis (+Z) points at target (world up is +Y).</summary>
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - Position;
            double yaw = Math.Atan2(d.X, d.Z) * 180 / Math.PI;
            double pitch = Math.Atan2(-d.Y, Math.Sqrt(d.X * d.X + d.Z * d.Z)) * 180 / Math.PI;
            // Position and Rotation are local here, so this matches Urho's world-space LookAt only
            // when no ancestor is moved or turned.
            Rotation = new Quaternion((float)pitch, (float)yaw, 0);
        }

        internal void RemoveComponentInternal(Component component) => components.Remove(component);

        Component AddComponent(Component component)
        {
            components.Add(component);
            component.Node = this;
            return component;
        }

        internal void LoadXml(XElement element, ResourceCache cache)
        {
            foreach (XElement attribute in element.Elements("attribute"))
            {
                string value = (string)attribute.Attribute("value");
                // Only these four attributes are read. Others, such as the enabled flag, are
                // skipped, whereas Urho loads them.
                switch ((string)attribute.Attribute("name"))
                {
                    case "Name": Name = value; break;
                    case "Position": Position = ParseVector3(value); break;
                    case "Scale": Scale = ParseVector3(value); break;
                    case "Rotation":
                        float[] q = ParseFloats(value);
                        Rotation = new Quaternion(q[0], q[1], q[2], q[3]);
                        break;
                }
            }
            foreach (XElement componentElement in element.Elements("component"))
            {
                Component component = AddComponent(Component.Create((string)componentElement.Attribute("type")));
                foreach (XElement attribute in componentElement.Elements("attribute"))
                    component.SetAttribute((string)attribute.Attribute("name"), (string)attribute.Attribute("value"), cache);
            }
            foreach (XElement childElement in element.Elements("node"))
                CreateChild().LoadXml(childElement, cache);
        }

        internal static float[] ParseFloats(string value) =>
            value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

        static Vector3 ParseVector3(string value)
        {
            float[] v = ParseFloats(value);
            return new Vector3(v[0], v[1], v[2]);
        }
    }

    public class Scene : Node
    {
        /// <summary>Replaces the scene's content with the scene XML file found through the cache.</summary>
        public bool LoadXmlFromCache(ResourceCache cache, string name)
        {
            string path = cache.GetResourceFileName(name);
            XElement root = path == null ? null : XDocument.Load(path).Root;
            if (root == null || root.Name != "scene")
                return false;
            RemoveAllChildren();
            foreach (Component component in Components.ToList())
                component.Remove();
            LoadXml(root, cache);
            return true;
        }
    }

    public class Component
    {
        public Node Node { get; internal set; }
        public bool Enabled { get; set; } = true;
        /// <summary>Type name of a component loaded from XML that this stand-in has no class for.</summary>
        public string TypeName { get; private set; }

        public void Remove()
        {
            if (Node != null)
            {
                Node.RemoveComponentInternal(this);
                Node = null;
            }
        }

        internal virtual void SetAttribute(string name, string value, ResourceCache cache) { }

        internal static Component Create(string typeName)
        {
            switch (typeName)
            {
                case "Octree": return new Octree();
                case "Zone": return new Zone();
                case "Camera": return new Camera();
                case "StaticModel": return new StaticModel();
                default: return new Component { TypeName = typeName };
            }
        }
    }

    public class Octree : Component { }

    public class Zone : Component
    {
        public Color AmbientColor { get; set; }
        public Color FogColor { get; set; }
        public float FogStart { get; set; }
        public float FogEnd { get; set; }
        public BoundingBox BoundingBox { get; set; }

        public void SetBoundingBox(BoundingBox box) => BoundingBox = box;

        internal override void SetAttribute(string name, string value, ResourceCache cache)
        {
            float[] v = Node.ParseFloats(value);
            // The Bounding Box attribute from the XML is not read here, unlike in Urho; only the
            // colours and the fog range are.
            switch (name)
            {
                case "Ambient Color": AmbientColor = new Color(v[0], v[1], v[2], v[3]); break;
                case "Fog Color": FogColor = new Color(v[0], v[1], v[2], v[3]); break;
                case "Fog Start": FogStart = v[0]; break;
                case "Fog End": FogEnd = v[0]; break;
            }
        }
    }

    public class Camera : Component
    {
        public float NearClip { get; set; } = 0.1f;
        public float FarClip { get; set; } = 1000f;
        public float Fov { get; set; } = 45f;

        internal override void SetAttribute(string name, string value, ResourceCache cache)
        {
            // Only Far Clip is read. The other camera attributes in the XML keep these defaults,
            // whereas Urho applies them.
            if (name == "Far Clip")
                FarClip = Node.ParseFloats(value)[0];
        }
    }

    public class StaticModel : Component
    {
        public Model Model { get; set; }
        public Material Material { get; private set; }

        public void SetMaterial(Material material) => Material = material;

        /// <summary>Resource references are written as "Type;Name" (the first name of a list).</summary>
        internal override void SetAttribute(string name, string value, ResourceCache cache)
        {
            string[] reference = value.Split(';');
            if (name == "Model" && reference.Length > 1)
                Model = cache.GetModel(reference[1]);
            else if (name == "Material" && reference.Length > 1)
                SetMaterial(cache.GetMaterial(reference[1]));
        }
    }

    /// <summary>Geometry built by code: vertices (position and normal) per geometry index.</summary>
    public class CustomGeometry : Component
    {
        readonly List<List<Vector3>> positions = new List<List<Vector3>>();
        readonly List<List<Vector3>> normals = new List<List<Vector3>>();
        List<Vector3> currentPositions, currentNormals;

        public Material Material { get; private set; }
        /// <summary>
        /// One value for the whole component, overwritten by each BeginGeometry, whereas Urho keeps
        /// a primitive type for each geometry.
        /// </summary>
        public PrimitiveType PrimitiveType { get; private set; }
        public int NumGeometries => positions.Count;

        public void SetMaterial(Material material) => Material = material;

        public void BeginGeometry(uint index, PrimitiveType type)
        {
            while (positions.Count <= index)
            {
                positions.Add(new List<Vector3>());
                normals.Add(new List<Vector3>());
            }
            currentPositions = positions[(int)index];
            currentNormals = normals[(int)index];
            currentPositions.Clear();
            currentNormals.Clear();
            PrimitiveType = type;
        }

        public void DefineVertex(Vector3 position) => currentPositions.Add(position);

        public void DefineNormal(Vector3 normal) => currentNormals.Add(normal);

        /// <summary>
        /// Builds nothing here; the vertices stay in the lists, where Urho would fill vertex
        /// buffers for drawing.
        /// </summary>
        public void Commit()
        {
            currentPositions = null;
            currentNormals = null;
        }

        public void Clear()
        {
            positions.Clear();
            normals.Clear();
        }

        public IReadOnlyList<Vector3> GetVertices(int geometryIndex) => positions[geometryIndex];
    }
}
