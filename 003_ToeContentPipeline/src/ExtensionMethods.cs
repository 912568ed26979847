/*
 * Shared helpers for reading a scene from a file, small collection utilities, the winding of a 2D
 * outline, enumerating submesh triangles, and turning any mesh into a SingleStreamMesh.
 * ConvertToSignleStreamMesh and OptimizeAsSignleStreamMesh both use CreateEmptyCopy for empty
 * streams under the source keys, AddSubmesh to carry each submesh's type, name and material, and
 * SequenceComparer to key dictionaries by array contents. Optimizing converts first, so it always
 * works on a single stream mesh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline
{
    public static class ExtensionMethods
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Reads the file into a scene with the format's preferred reader; a reactive reader is
        /// fed through ReactiveToProactiveReaderAdapter.
        /// </summary>
        public static IScene Read(this IFileFormat format, string fileName)
        {
            // The reader is disposed before the file stream, and both are disposed once Read
            // returns, so Read has to take everything it needs from the stream before returning.
            using (var stream = File.OpenRead(fileName))
            using (var reader = format.PreferableReadMode == Mode.Proactive
                ? format.CreateProactiveReader()
                : new ReactiveToProactiveReaderAdapter(format.CreateReactiveReader()))
            {
                return reader.Read(stream);
            }
        }

        public static IEnumerable<(T Value, int Index)> SelectValueAndIndex<T>(this IEnumerable<T> items)
        {
            return items.Select((a, i) => (a, i));
        }

        /// <summary>
        /// create runs only on a miss, and its result is stored before it is returned.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> create)
        {
            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = create(key);
                dictionary.Add(key, value);
            }

            return value;
        }

        /// <summary>
        /// Winding of a closed outline from the sign of its area (shoelace formula): a positive
        /// area, with X to the right and Y up, is counterclockwise.
        /// </summary>
        public static Direction DetectDirection(this IList<Vector2> outline)
        {
            var area = 0.0;
            for (var i = 0; i < outline.Count; i++)
            {
                var a = outline[i];
                // The modulo closes the outline back to its first point. Example: (0,0), (1,0),
                // (1,1), (0,1) sums 0 + 1 + 1 + 0 = 2, which is positive, so the outline is
                // counterclockwise. An empty or degenerate outline sums to 0 and counts as
                // Clockwise.
                var b = outline[(i + 1) % outline.Count];
                area += (double)a.X * b.Y - (double)b.X * a.Y;
            }

            return area > 0 ? Direction.Counterclockwise : Direction.Clockwise;
        }

        /// <summary>
        /// The triangles of the submesh as positions in its index lists: a list gives (0,1,2),
        /// (3,4,5)…, a strip (0,1,2), (2,1,3), (2,3,4)… keeping one winding, a fan (0,1,2), (0,2,3)….
        /// </summary>
        public static IEnumerable<FaceIndices> GetFaces(this ISubMesh submesh)
        {
            // Because this is an iterator, it runs only when enumerated, so an unsupported
            // VertexSourceType throws at enumeration rather than at the call.
            var count = submesh.Count;
            switch (submesh.VertexSourceType)
            {
                case VertexSourceType.Triangles:
                    // Leftover indices that can't make a whole triangle are ignored: 7 indices
                    // give (0,1,2) and (3,4,5).
                    for (var i = 0; i + 2 < count; i += 3)
                    {
                        yield return new FaceIndices(i, i + 1, i + 2);
                    }

                    break;
                case VertexSourceType.TriangleStrip:
                    for (var i = 0; i + 2 < count; i++)
                    {
                        yield return i % 2 == 0 ? new FaceIndices(i, i + 1, i + 2) : new FaceIndices(i + 1, i, i + 2);
                    }

                    break;
                case VertexSourceType.TriangleFan:
                    // Fewer than three indices yield nothing here, as in the other two modes.
                    for (var i = 1; i + 1 < count; i++)
                    {
                        yield return new FaceIndices(0, i, i + 1);
                    }

                    break;
                default:
                    throw new NotSupportedException("No faces in " + submesh.VertexSourceType);
            }
        }

        /// <summary>
        /// The triangles of the submesh as indices into the stream of the key.
        /// </summary>
        public static IEnumerable<FaceIndices> GetFaces(this ISubMesh submesh, StreamKey key)
        {
            var indices = submesh.GetIndexReader(key);
            // If the submesh has no index list for the key, as when GetIndexStream returns null on
            // a SeparateStreamsSubmesh, this throws NullReferenceException once enumerated.
            return submesh.GetFaces().Select(a => new FaceIndices(indices[a.A], indices[a.B], indices[a.C]));
        }

        /// <summary>
        /// A single stream mesh is returned as it is. Otherwise each distinct combination of
        /// per-stream indices becomes one vertex of a new single stream mesh.
        /// </summary>
        public static SingleStreamMesh ConvertToSignleStreamMesh(this IMesh mesh)
        {
            // The input itself is returned, so changes to the result also change the mesh passed
            // in.
            var singleStreamMesh = mesh as SingleStreamMesh;
            if (singleStreamMesh != null)
            {
                return singleStreamMesh;
            }

            var keys = mesh.GetStreams().ToList();
            var sources = keys.Select(mesh.GetStream).ToList();
            var result = CreateEmptyCopy(mesh, keys, sources);
            // Keys are arrays of per-stream indices compared by content, and one dictionary spans
            // all submeshes, so submeshes share corners. Example with Position and Normal: corner
            // (4, 7) becomes vertex 0, a later (4, 7) reuses 0, and (4, 8) becomes vertex 1.
            var vertices = new Dictionary<int[], int>(new SequenceComparer<int>());
            foreach (var submesh in mesh.Submeshes)
            {
                var readers = keys.Select(submesh.GetIndexReader).ToList();
                var indices = new List<int>(submesh.Count);
                for (var i = 0; i < submesh.Count; i++)
                {
                    var sourceIndices = readers.Select(a => a[i]).ToArray();
                    int vertex;
                    if (!vertices.TryGetValue(sourceIndices, out vertex))
                    {
                        vertex = vertices.Count;
                        vertices.Add(sourceIndices, vertex);
                        for (var k = 0; k < keys.Count; k++)
                        {
                            // Each new vertex appends exactly one value to every stream, so value
                            // n of each result stream belongs to vertex n.
                            result.GetStream(keys[k]).Add(sources[k][sourceIndices[k]]);
                        }
                    }

                    indices.Add(vertex);
                }

                AddSubmesh(result, submesh, indices);
            }

            return result;
        }

        /// <summary>
        /// A new single stream mesh in which vertices equal in every stream are welded into one.
        /// </summary>
        public static SingleStreamMesh OptimizeAsSignleStreamMesh(this IMesh mesh)
        {
            var source = mesh.ConvertToSignleStreamMesh();
            var keys = source.GetStreams().ToList();
            var sources = keys.Select(source.GetStream).ToList();
            var result = CreateEmptyCopy(source, keys, sources);
            var vertices = new Dictionary<object[], int>(new SequenceComparer<object>());
            var remap = new int[source.Count];
            for (var i = 0; i < remap.Length; i++)
            {
                // Values are boxed and compared with their Equals, so welding needs exact
                // equality: vertices that differ by any tiny amount stay separate.
                var values = sources.Select(a => a[i]).ToArray();
                int vertex;
                if (!vertices.TryGetValue(values, out vertex))
                {
                    vertex = vertices.Count;
                    vertices.Add(values, vertex);
                    for (var k = 0; k < keys.Count; k++)
                    {
                        result.GetStream(keys[k]).Add(values[k]);
                    }
                }

                remap[i] = vertex;
            }

            foreach (var submesh in source.Submeshes)
            {
                // A SingleStreamSubmesh returns the same list for every key, so the position list
                // is the submesh's one index list.
                AddSubmesh(result, submesh, submesh.GetIndexReader(StreamKey.Position).Select(a => remap[a]).ToList());
            }

            return result;
        }

        private static SingleStreamMesh CreateEmptyCopy(IMesh mesh, IList<StreamKey> keys, IList<IMeshStream> sources)
        {
            // Bones is assigned the same BoneCollection object, so both meshes share it.
            var result = new SingleStreamMesh { Name = mesh.Name, Id = mesh.Id, Bones = mesh.Bones };
            for (var k = 0; k < keys.Count; k++)
            {
                // Each result stream starts as the source stream's Clone() emptied by Clear, so
                // the callers fill it from index 0 in vertex order.
                var stream = sources[k].Clone();
                stream.Clear();
                result.SetStream(keys[k], stream);
            }

            return result;
        }

        private static void AddSubmesh(SingleStreamMesh mesh, ISubMesh source, IList<int> indices)
        {
            // The index list is stored as given, not copied.
            mesh.Submeshes.Add(new SingleStreamSubmesh(mesh, source.VertexSourceType, indices)
            {
                Name = source.Name,
                Material = source.Material
            });
        }

        private class SequenceComparer<T> : IEqualityComparer<T[]>
        {
            public bool Equals(T[] x, T[] y) => x.SequenceEqual(y);

            /// <summary>
            /// Hashes every element in order, so arrays that are equal under SequenceEqual get
            /// equal hashes.
            /// </summary>
            public int GetHashCode(T[] values)
            {
                var hash = new HashCode();
                foreach (var value in values)
                {
                    hash.Add(value);
                }

                return hash.ToHashCode();
            }
        }
    }
}
