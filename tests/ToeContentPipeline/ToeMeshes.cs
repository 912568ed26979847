using System;
using System.Collections.Generic;
using System.Linq;
using Toe;
using Toe.ContentPipeline;
using Toe.ContentPipeline.Containers;
using Xunit;

namespace GamesGraphicsMedia.Tests.ToeContentPipeline
{
    /// <summary>
    /// Small meshes and scenes for the content pipeline tests, and running a plugin by its switch.
    /// </summary>
    internal static class ToeMeshes
    {
        public static SeparateStreamsMesh Build(Vector3[] positions, params int[][] submeshes)
        {
            var mesh = new SeparateStreamsMesh { Name = "mesh", Id = "mesh" };
            mesh.SetStream(StreamKey.Position, new ArrayMeshStream<Vector3>(positions, StreamConverterFactory.Default));
            var material = new Material { Name = "material" };
            foreach (var indices in submeshes)
            {
                var submesh = mesh.CreateSubmesh(VertexSourceType.Triangles);
                submesh.Material = material;
                submesh.SetIndexStream(StreamKey.Position, indices);
            }

            return mesh;
        }

        /// <summary>
        /// Adds a stream whose index at each corner is picked from that corner's position index.
        /// </summary>
        public static void AddStream<T>(SeparateStreamsMesh mesh, StreamKey key, T[] values, Func<int, int> index)
        {
            mesh.SetStream(key, new ArrayMeshStream<T>(values, StreamConverterFactory.Default));
            foreach (var submesh in mesh.Submeshes)
            {
                submesh.SetIndexStream(key, submesh.GetIndexStream(StreamKey.Position).Select(index).ToArray());
            }
        }

        /// <summary>
        /// Unit square in z = 0 as two counter-clockwise triangles.
        /// </summary>
        public static SeparateStreamsMesh Quad()
        {
            return Build(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) },
                new[] { 0, 1, 2, 0, 2, 3 });
        }

        /// <summary>
        /// Flat 2x1 grid in z = 0 as four counter-clockwise triangles.
        /// </summary>
        public static SeparateStreamsMesh Grid()
        {
            return Build(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(2, 1, 0) },
                new[] { 0, 1, 4, 0, 4, 3, 1, 2, 5, 1, 5, 4 });
        }

        /// <summary>
        /// Cube from 0 to size with 4 positions per face (24), faces wound outwards; faces are split
        /// over the given number of submeshes.
        /// </summary>
        public static SeparateStreamsMesh Cube(float size, int submeshCount = 1)
        {
            var axes = new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1) };
            var positions = new List<Vector3>();
            foreach (var normal in axes.SelectMany(a => new[] { a, -a }))
            {
                var u = axes[(Array.FindIndex(axes, a => a == normal || a == -normal) + 1) % 3];
                var v = Vector3.Cross(normal, u);
                var center = (new Vector3(1, 1, 1) + normal) * 0.5f;
                foreach (var corner in new[] { -u - v, u - v, u + v, v - u })
                {
                    positions.Add((center + corner * 0.5f) * size);
                }
            }

            var triangles = Enumerable.Range(0, 6).SelectMany(f => new[] { 0, 1, 2, 0, 2, 3 }.Select(a => a + f * 4)).ToArray();
            var perSubmesh = triangles.Length / submeshCount;
            return Build(positions.ToArray(), Enumerable.Range(0, submeshCount).Select(s => triangles.Skip(s * perSubmesh).Take(perSubmesh).ToArray()).ToArray());
        }

        /// <summary>
        /// A scene holding the mesh and one node that references it.
        /// </summary>
        public static Scene SceneWith(IMesh mesh)
        {
            var scene = new Scene();
            scene.Geometries.Add(mesh);
            var node = new Node { Name = "node" };
            node.Meshes.Add(new MeshReference(mesh));
            scene.Nodes.Add(node);
            return scene;
        }

        /// <summary>
        /// Applies the plugin's own command-line switch to a scene holding the mesh.
        /// </summary>
        public static IScene Run(IPlugin plugin, string argument, string value, IMesh mesh)
        {
            return plugin.CommandLineArguments.Single(a => a.Argument == argument).ApplyOperation(value, SceneWith(mesh));
        }

        /// <summary>
        /// The meshes the scene's node references, each checked to be among the scene's geometries.
        /// </summary>
        public static IList<IMesh> NodeMeshes(IScene scene)
        {
            var meshes = scene.Nodes.Single().Meshes.Select(a => a.Mesh).ToList();
            Assert.All(meshes, a => Assert.Contains(a, scene.Geometries));
            return meshes;
        }

        /// <summary>
        /// Corner positions of every triangle of the mesh.
        /// </summary>
        public static List<Vector3[]> Triangles(IMesh mesh, ISubMesh submesh = null)
        {
            var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
            return (submesh != null ? new[] { submesh } : mesh.Submeshes)
                .SelectMany(s => s.GetFaces(StreamKey.Position))
                .Select(f => new[] { positions[f.A], positions[f.B], positions[f.C] })
                .ToList();
        }

        public static Vector3 FaceNormal(Vector3[] triangle)
        {
            return Vector3.Cross(triangle[1] - triangle[0], triangle[2] - triangle[0]);
        }

        public static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length < 1e-4f, $"expected {expected}, got {actual}");
        }
    }
}
