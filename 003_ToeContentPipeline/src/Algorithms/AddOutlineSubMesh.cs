/*
 * Adds a second triangle submesh that reuses the mesh's vertex positions but carries smoothed
 * normals. PosMap welds positions that agree to three decimals, and ApplyToMesh feeds it the cross
 * product of every face so each welded point ends up with the normalized sum of its faces'
 * normals. The mesh is then extended according to its concrete type. A separate-streams mesh gets
 * the welded normals appended to its normal stream, plus a submesh that indexes them. A
 * single-stream mesh gets one appended vertex per face corner. The input mesh is changed in place
 * and yielded back, and PosMap must be filled and normalized before either branch reads Normals.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Toe.ContentPipeline.Containers;

// used to generate stencill outline for cell shading


namespace Toe.ContentPipeline.Algorithms
{
    public class AddOutlineSubMesh : MeshRemappingPlugin, IPlugin
    {
        /// <summary>
        /// Maps each original position index to a welded index and keeps one normal sum per welded
        /// position; every index passed to its methods is an index into the original position
        /// stream.
        /// </summary>
        public class PosMap
        {
            private List<Vector3> _uniquePositions;
            private IList<Vector3> _sumOfNormals;

            private List<int> _uniquePositionIndex;

            /// <summary>
            /// Positions whose coordinates round to the same three decimals share an index, and the
            /// stored position is the first one seen, unrounded; for example 0.12341 and 0.12339
            /// both key on 0.123, so the second takes the first's index.
            /// </summary>
            public PosMap(IList<Vector3> positions)
            {
                _uniquePositions = new List<Vector3>();                
                _uniquePositionIndex = new List<int>(positions.Count);

                var posToIndex = new Dictionary<Vector3, int>();

                foreach(var pos in positions)
                {
                    int index;
                    var roundPos = RoundPos(pos);
                    if(!posToIndex.TryGetValue(roundPos, out index))
                    {
                        index = _uniquePositions.Count;

                        _uniquePositions.Add(pos);
                        posToIndex.Add(roundPos, index);
                    }
                    
                    _uniquePositionIndex.Add(index);
                }

                // Normal sums start at zero, one per welded position.
                _sumOfNormals = new Vector3[_uniquePositions.Count];
            }

            public IList<Vector3> Normals { get { return _sumOfNormals; } }
            public IList<Vector3> Positions { get { return _uniquePositions; } }

            private Vector3 RoundPos(Vector3 position)
            {
                return new Vector3((float)System.Math.Round(position.X, 3),
                    (float)System.Math.Round(position.Y, 3),
                    (float)System.Math.Round(position.Z, 3));
            }

            public Vector3 GetOriginalPos(int index)
            {
                return _uniquePositions[_uniquePositionIndex[index]];
            }

            /// <summary>
            /// Adds to the welded slot, so faces touching any duplicate of a position all add into
            /// the same sum.
            /// </summary>
            public void AddNormal(int index, Vector3 normal)
            {
                _sumOfNormals[_uniquePositionIndex[index]] += normal;
            }

            /// <summary>
            /// Call once, after every AddNormal, to turn each sum into a unit direction.
            /// </summary>
            public void Normalize()
            {
                for (int i = 0; i < _sumOfNormals.Count; ++i)
                    _sumOfNormals[i] = _sumOfNormals[i].Normalized();
            }

            public int GetUniqueIndex(int faceIndex)
            {
                return _uniquePositionIndex[faceIndex];
            }
            
        }

        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument(@"outline", Apply);
            }
        }

        /// <summary>
        /// Runs lazily as an iterator: nothing is computed, and an unsupported mesh type is not
        /// thrown, until the result is enumerated.
        /// </summary>
        public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh)
        {
            var posMap = new PosMap(mesh.GetStreamReader<Vector3>(StreamKey.Position));

            foreach(FaceIndices face in mesh.Submeshes.SelectMany(a => a.GetFaces(StreamKey.Position)))
            {
                // The cross product of two edges from corner A has a length of twice the
                // triangle's area, so larger faces weigh more in each sum, and its direction
                // follows the A, B, C winding.
                var v2 = (posMap.GetOriginalPos(face.B) - posMap.GetOriginalPos(face.A));
                var v1 = (posMap.GetOriginalPos(face.C) - posMap.GetOriginalPos(face.A));
                var cross = Vector3.Cross(v2, v1);

                posMap.AddNormal(face.A, cross);                
                posMap.AddNormal(face.B, cross);
                posMap.AddNormal(face.C, cross);
            }

            posMap.Normalize();

            if(mesh is SingleStreamMesh)
                yield return ApplyToSingleStreamMesh((SingleStreamMesh)mesh, posMap);
            else if(mesh is SeparateStreamsMesh)
                yield return ApplyToSeparateStreamsMesh((SeparateStreamsMesh)mesh, posMap);
            else
                throw new NotImplementedContentPipelineException();
        }
        /// <summary>
        /// Existing normals stay at indices 0 to normalCount-1 and the welded normals follow them,
        /// so welded index u is read at u + normalCount; with 10 normals, welded index 3 becomes
        /// 13.
        /// </summary>
        private IMesh ApplyToSeparateStreamsMesh(SeparateStreamsMesh mesh, PosMap posMap)
        {
            IList<Vector3> normals = mesh.GetStreamReader<Vector3>(StreamKey.Normal);
            var normalCount = normals.Count;

            mesh.SetStream(StreamKey.Normal, new ListMeshStream<Vector3>(normals.Concat(posMap.Normals), StreamConverterFactory.Default, null));

            var indices = new List<int>();
            var indices2 = new List<int>();
            var indices3 = new List<int>();
            
            // Every corner of every existing face is repeated in order, so the new submesh has the
            // same triangles: positions keep their original index, normals point at the welded
            // normal, and all other streams use element 0.
            foreach(var face in mesh.Submeshes.SelectMany(a => a.GetFaces(StreamKey.Position)))
            {
                foreach(var index in face.Indices)
                {
                    int newIndex = posMap.GetUniqueIndex(index);
                    indices.Add(index);
                    indices2.Add(newIndex + normalCount);
                    indices3.Add(0);
                }
            }
            var outSubmesh = mesh.CreateSubmesh(VertexSourceType.Triangles);

            foreach(var stream in mesh.GetStreams())
            {
                if (stream == StreamKey.Position)
                    outSubmesh.SetIndexStream(stream, indices);
                else if (stream == StreamKey.Normal)
                    outSubmesh.SetIndexStream(stream, indices2);
                else
                    outSubmesh.SetIndexStream(stream, indices3.ToList());
            }


            return mesh;
        }

        private IMesh ApplyToSingleStreamMesh(SingleStreamMesh mesh, PosMap posMap)
        {
            // One new vertex per face corner: the corner's own values, with the welded averaged
            // normal in place of its normal.
            var corners = mesh.Submeshes.SelectMany(a => a.GetFaces(StreamKey.Position)).SelectMany(a => a.Indices).ToList();
            // New vertices start after the current last vertex; 4 vertices and 2 triangles give
            // new vertices 4 through 9.
            var start = mesh.Count;
            // A missing normal stream is filled with zero normals for the existing vertices, so
            // the appended normals land at the same indices as the other streams' appended
            // entries.
            if (!mesh.HasStream(StreamKey.Normal))
                mesh.SetStream(StreamKey.Normal, new ListMeshStream<Vector3>(new Vector3[start], StreamConverterFactory.Default, null));
            foreach (var key in mesh.GetStreams())
            {
                // stream[index] reads from the cloned stream, whose first start entries are the
                // original values.
                var stream = mesh.SetStream(key, mesh.GetStream(key).Clone());
                foreach (var index in corners)
                    stream.Add(key == StreamKey.Normal ? posMap.Normals[posMap.GetUniqueIndex(index)] : stream[index]);
            }
            mesh.Submeshes.Add(new SingleStreamSubmesh(mesh, VertexSourceType.Triangles, Enumerable.Range(start, corners.Count).ToList()));

            return mesh;
        }
    }
}
