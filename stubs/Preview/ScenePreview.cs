// Stand-in of the content pipeline's preview renderer (not served). Nothing is drawn: the control lists what would be,
// each node (by its place in the node tree) with the meshes it shows, their vertex counts and each submesh's index
// count and material, then the scene's meshes that no node shows.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Toe.ContentPipeline.Preview
{
    public static class ScenePreviewExtensions
    {
        public static ScenePreview Preview(this IScene scene)
        {
            return new ScenePreview(scene);
        }
    }

    public class ScenePreview
    {
        private readonly IScene _scene;

        public ScenePreview(IScene scene)
        {
            _scene = scene;
        }

        /// <summary>
        /// A control showing the scene with the Y axis up.
        /// </summary>
        public Control YUp()
        {
            var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            list.Items.Add("Y up");
            list.Items.AddRange(Describe().ToArray<object>());
            return list;
        }

        private IEnumerable<string> Describe()
        {
            var shown = new HashSet<IMesh>();
            foreach (var line in DescribeNodes(_scene.Nodes, "", shown))
            {
                yield return line;
            }
            foreach (var mesh in _scene.Geometries.Where(mesh => !shown.Contains(mesh)))
            {
                foreach (var line in DescribeMesh(mesh, null, ""))
                {
                    yield return line;
                }
            }
        }

        private static IEnumerable<string> DescribeNodes(IEnumerable<INode> nodes, string indent, HashSet<IMesh> shown)
        {
            foreach (var node in nodes)
            {
                yield return indent + "node " + node.Name + " at " + node.Position;
                foreach (var reference in node.Meshes.Where(reference => reference.Mesh != null))
                {
                    shown.Add(reference.Mesh);
                    foreach (var line in DescribeMesh(reference.Mesh, reference.BindMaterial, indent + "  "))
                    {
                        yield return line;
                    }
                }
                foreach (var line in DescribeNodes(node.Nodes, indent + "  ", shown))
                {
                    yield return line;
                }
            }
        }

        private static IEnumerable<string> DescribeMesh(IMesh mesh, BindMaterial bindMaterial, string indent)
        {
            yield return indent + "mesh " + mesh.Name + ": " + mesh.Count + " vertices";
            for (var i = 0; i < mesh.Submeshes.Count; ++i)
            {
                var submesh = mesh.Submeshes[i];
                var material = bindMaterial != null && i < bindMaterial.Materials.Count ? bindMaterial.Materials[i] : submesh.Material;
                yield return indent + "  submesh " + submesh.Name + ": " + submesh.Count + " indices, material " + (material?.Name ?? "none");
            }
        }
    }
}
