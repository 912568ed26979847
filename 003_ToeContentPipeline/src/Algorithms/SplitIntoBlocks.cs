/*
 * Splits a mesh into about a chosen number of smaller meshes by laying a grid of cells over its
 * bounding box and giving each face to one cell. ApplyToMesh picks a cell side, either from
 * _blockSize or by search in FindOptimalSize, then builds the SplitBlock grid. AddFaces places
 * every face of every submesh, and ApplyToMesh then yields one mesh, built by BuildMesh, per cell
 * that received faces. A face goes to the first overlapped cell that fully contains its slightly
 * widened box; otherwise it goes to the overlapped cell whose current box grows least. The results
 * are produced lazily, so the work runs only as the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Toe.Math;

namespace Toe.ContentPipeline.Algorithms
{
    public class SplitIntoBlocks : MeshRemappingPlugin
    {
        /// <summary>
        /// Cell side, used when positive; otherwise ApplyToMesh derives the side from the block
        /// count.
        /// </summary>
        float _blockSize;

        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                // The option's value is the block count, e.g. splitintoblocks=27.
                yield return new PluginArgument("splitintoblocks=", ApplyWithNumberOfBlocks);
            }
        }

        public int NumberOfBlocks
        {
            get { return _numberOfBlocks; }
            set { _numberOfBlocks = value; }
        }

        /// <summary>
        /// A blank value keeps the current count (8 unless set), and a non-numeric value makes
        /// int.Parse throw. The count is stored on the plugin, so it also applies to later runs.
        /// </summary>
        public IScene ApplyWithNumberOfBlocks(string numberOfBlocks, IScene scene)
        {
            if (!ExtensionMethods.IsNullOrWhiteSpace(numberOfBlocks))
            {
                _numberOfBlocks = int.Parse(numberOfBlocks);
            }
            return Apply(scene);
        }

        /// <summary>
        /// As an iterator, this body runs only when the result is enumerated, and it reads
        /// _numberOfBlocks at that time.
        /// </summary>
        public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh)
        {
            var box = mesh.BoundingBox;
            // An empty box, or a count below 2, leaves nothing to split, so the mesh is passed
            // through unchanged.
            if (box.IsEmpty)
            {
                yield return mesh;
                yield break;
            }
            if (_numberOfBlocks < 2)
            {
                yield return mesh;
                yield break;
            }

            var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
            var size = box.Size;

            // A positive _blockSize is used as is; otherwise FindOptimalSize derives the side from
            // the requested count.
            float sideSize = _blockSize > 0 ? _blockSize : FindOptimalSize(size);
            if (sideSize <= 0)
            {
                yield return mesh;
                yield break;
            }
            // Each axis gets ceil(extent / side) cells, and the cell size per axis is recomputed
            // so the cells span the box exactly. Example: size (10, 4, 2) with side 3 gives 4x2x1
            // cells measuring 2.5 x 2 x 2.
            var arraySize = GetArraySize(size, sideSize);
            var splitBlocks = new SplitBlock[arraySize.X, arraySize.Y, arraySize.Z];
            var blockSizeVector = new Vector3(size.X / arraySize.X, size.Y / arraySize.Y, size.Z / arraySize.Z);
            for (int x = 0; x < arraySize.X; x++)
            {
                for (int y = 0; y < arraySize.Y; y++)
                {
                    for (int z = 0; z < arraySize.Z; z++)
                    {
                        splitBlocks[x, y, z] = new SplitBlock(x, y, z, box.Min, blockSizeVector);
                    }
                }
            }

            foreach (var smesh in mesh.Submeshes)
            {
                // Only triangle kinds can be placed; any other vertex source type throws.
                switch (smesh.VertexSourceType)
                {
                    case VertexSourceType.Triangles:
                    case VertexSourceType.TriangleStrip:
                    case VertexSourceType.TriangleFan:
                        AddFaces(smesh, positions, splitBlocks, box.Min, blockSizeVector);
                        break;
                    default:
                        throw new NotImplementedContentPipelineException(
                            "Not yet supported element type " + smesh.VertexSourceType);
                }
            }

            var blocks = splitBlocks;
            // Cells are visited in x, then y, then z order, and one mesh is yielded for each cell
            // holding at least one face.
            for (int x = blocks.GetLowerBound(0); x <= blocks.GetUpperBound(0); x++)
            {
                for (int y = blocks.GetLowerBound(1); y <= blocks.GetUpperBound(1); y++)
                {
                    for (int z = blocks.GetLowerBound(2); z <= blocks.GetUpperBound(2); z++)
                    {
                        var block = blocks[x, y, z];
                        if (block.Faces.Count > 0)
                        {
                            yield return BuildMesh(mesh, block);
                        }
                    }
                }
            }
            blocks = null;
        }

        IMesh BuildMesh(IMesh mesh, SplitBlock splitBlock)
        {
            // The suffix names the cell, e.g. cell (1, 0, 2) gives _1x0x2; a null name or id stays
            // null.
            var suffix = "_" + splitBlock.X + "x" + splitBlock.Y + "x" + splitBlock.Z;
            var res = new Containers.SeparateStreamsMesh
                {
                    Name = mesh.Name != null ? mesh.Name + suffix : null,
                    Id = mesh.Id != null ? mesh.Id + suffix : null,
                };
            // Every source stream gets an empty result stream of the same type, so the block mesh
            // keeps all the source stream keys.
            var streams = new Dictionary<StreamKey, SourceAndResult<IMeshStream>>();
            foreach (var streamKey in mesh.GetStreams())
            {
                var source = mesh.GetStream(streamKey);
                var sr = new SourceAndResult<IMeshStream>
                {
                    Source = source,
                    Result = source.CreateDictionaryMeshStreamOfTheSameType(),
                };
                streams[streamKey] = sr;
                res.SetStream(streamKey, sr.Result);
            }
            // Faces are grouped by their source submesh, so each source submesh present in the
            // cell becomes one submesh of the block mesh with the same material.
            var resSubmeshes = from b in splitBlock.Faces group b by b.Submesh;
            foreach (var matGroup in resSubmeshes)
            {
                var subMesh = matGroup.Key;
                Containers.SeparateStreamsSubmesh resSubmesh;
                switch (subMesh.VertexSourceType)
                {
                    case VertexSourceType.Triangles:
                        resSubmesh = CreateTriangleSubmesh(res, subMesh, matGroup, streams);
                        break;
                    // Only triangle-list submeshes can be rebuilt; any other type throws.
                    default:
                        throw new NotImplementedContentPipelineException();
                }
                resSubmesh.Material = subMesh.Material;
                if (subMesh.Name != null)
                {
                    resSubmesh.Name = subMesh.Name + suffix;
                }
            }
            return res;
        }

        /// <summary>
        /// Copies the grouped faces into a new triangle submesh of res. IndexA, IndexB and IndexC
        /// are positions in the source submesh's index lists. For each corner and each stream, the
        /// source index is looked up in that stream's own index list, the value is copied with Add,
        /// and the index Add returns is appended, so all streams get one index per corner in the
        /// same order.
        /// </summary>
        static Containers.SeparateStreamsSubmesh CreateTriangleSubmesh(Containers.SeparateStreamsMesh res, ISubMesh subMesh, IGrouping<ISubMesh, SplitFace> matGroup, Dictionary<StreamKey, SourceAndResult<IMeshStream>> streams)
        {
            var resSubmesh = res.CreateSubmesh(VertexSourceType.Triangles);
            var resIndices = (from sr in streams select new { streamKey = sr.Key, ResStream = sr.Value.Result, SourceStream = sr.Value.Source, SourceIndices = subMesh.GetIndexReader(sr.Key), ResIndices = resSubmesh.SetIndexStream(sr.Key, new List<int>()), }).ToList();
            foreach (var bf in matGroup)
            {
                var indices = new[] { bf.IndexA, bf.IndexB, bf.IndexC };
                foreach (var idx in indices)
                {
                    foreach (var item in resIndices)
                    {
                        int sourceIndex = item.SourceIndices[idx];
                        var sourceItem = item.SourceStream[sourceIndex];
                        int newResIdx = item.ResStream.Add(sourceItem);
                        item.ResIndices.Add(newResIdx);
                    }
                }
            }
            return resSubmesh;
        }

        /// <summary>
        /// Bisects the cell side for ten rounds between the largest extent (one cell across it) and
        /// the largest extent divided by the count, looking for a grid whose cell count equals
        /// _numberOfBlocks. Too few cells means the side is too large, so high drops; too many
        /// cells raises low. Example: size (10, 10, 10) with count 8 starts at low 1.25 and high
        /// 10, and the first middle, 5.625, gives 2x2x2 = 8 cells and is returned. Without an exact
        /// hit, the final midpoint is returned.
        /// </summary>
        float FindOptimalSize(Vector3 size)
        {
            float high = System.Math.Max(size.X, System.Math.Max(size.Y, size.Z)), low = high / _numberOfBlocks, middle;
            const int numberOfIterations = 10;
            for (int i = 0; i < numberOfIterations; i++)
            {
                middle = (low + high) / 2F;
                var current = GetArraySize(size, middle);
                int currentCount = current.X * current.Y * current.Z;
                if (currentCount == _numberOfBlocks)
                {
                    return middle;
                }
                if (currentCount < _numberOfBlocks)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }
            return (low + high) / 2;
        }

        void AddFaces(ISubMesh submesh, IList<Vector3> positions, SplitBlock[,,] blocks, Vector3 min, Vector3 size)
        {
            // Scratch box reused for every union test below.
            var indexBbox = new BoundingBox3();
            var posIndices = submesh.GetIndexReader(StreamKey.Position);
            foreach (var face in submesh.GetFaces())
            {
                var splitFace = new SplitFace();
                splitFace.Submesh = submesh;
                splitFace.IndexA = face.A;
                splitFace.IndexB = face.B;
                splitFace.IndexC = face.C;
                splitFace.A = positions[posIndices[splitFace.IndexA]];
                splitFace.B = positions[posIndices[splitFace.IndexB]];
                splitFace.C = positions[posIndices[splitFace.IndexC]];
                // The face box is widened on each axis by a thousandth of the cell size before its
                // cell range is computed.
                splitFace.BBox = new BoundingBox3(new[] { splitFace.A, splitFace.B, splitFace.C })
                    .ExpandBy(size * 0.001F);
                var faceBox = splitFace.BBox;
                // The corner cell indices give the range of cells the face box overlaps. The loops
                // clamp this range to the grid, so a box reaching past the mesh box still tests
                // the edge cells.
                var bboxMinIdx = GetIndex(faceBox.Min, min, size);
                var bboxMaxIdx = GetIndex(faceBox.Max, min, size);
                SplitBlock bboxBlock = null;
                float minLoss = float.MaxValue;
                bool contained = false;
                // The first cell whose original box fully contains the face wins. The break ends
                // the z loop, and the contained flag stops the outer two loops.
                for (int nodeX = System.Math.Max(0, bboxMinIdx.X); !contained && nodeX <= System.Math.Min(blocks.GetLength(0) - 1, bboxMaxIdx.X); nodeX++)
                {
                    for (int nodeY = System.Math.Max(0, bboxMinIdx.Y); !contained && nodeY <= System.Math.Min(blocks.GetLength(1) - 1, bboxMaxIdx.Y); nodeY++)
                    {
                        for (int nodeZ = System.Math.Max(0, bboxMinIdx.Z); nodeZ <= System.Math.Min(blocks.GetLength(2) - 1, bboxMaxIdx.Z); nodeZ++)
                        {
                            var block = blocks[nodeX, nodeY, nodeZ];
                            if (block.OriginalBBox.Contains(ref splitFace.BBox))
                            {
                                bboxBlock = block;
                                contained = true;
                                break;
                            }
                            // Otherwise the cost is how much the block's current box would grow in
                            // volume to take the face, and the cell with the least growth is kept.
                            // Example: a block box of volume 8 that would become 9 costs 1.
                            block.BBox.Union(ref splitFace.BBox, ref indexBbox);
                            float loss = indexBbox.Volume - block.BBox.Volume;
                            if (loss < minLoss)
                            {
                                minLoss = loss;
                                bboxBlock = block;
                            }
                        }
                    }
                }
                // No cell was chosen, e.g. because the clamped range holds no cell, and this
                // throws.
                if (bboxBlock == null) throw new NotImplementedContentPipelineException();
                bboxBlock.Add(splitFace);
            }
        }

        /// <summary>
        /// Maps a point to grid cell indices by flooring its offset from min in cell units; e.g. x
        /// 7.4 with min 0 and cell 2.5 gives 2. Results can be negative or past the last cell, so
        /// AddFaces clamps them.
        /// </summary>
        Vector3i GetIndex(Vector3 v, Vector3 min, Vector3 size)
        {
            // A flat axis has cells of no size, so every point on it lies in cell 0.
            return new Vector3i(size.X > 0 ? (int)System.Math.Floor((v.X - min.X) / size.X) : 0, size.Y > 0 ? (int)System.Math.Floor((v.Y - min.Y) / size.Y) : 0, size.Z > 0 ? (int)System.Math.Floor((v.Z - min.Z) / size.Z) : 0);
        }

        /// <summary>
        /// Sizes the grid and also counts the cells for a trial side inside FindOptimalSize; e.g.
        /// extents (10, 4, 0) with side 3 give 4x2x1.
        /// </summary>
        Vector3i GetArraySize(Vector3 size, float sideSize)
        {
            // A flat axis still gets one cell.
            return new Vector3i(System.Math.Max(1, (int)System.Math.Ceiling(size.X / sideSize)), System.Math.Max(1, (int)System.Math.Ceiling(size.Y / sideSize)), System.Math.Max(1, (int)System.Math.Ceiling(size.Z / sideSize)));
        }

        /// <summary>
        /// Block count used when no option value is given.
        /// </summary>
        int _numberOfBlocks = 8;

        class SourceAndResult<T>
        {
            public T Source;
            public T Result;
        }

        /// <summary>
        /// One triangle: its corners as positions in the submesh's index lists, their position
        /// values, and its widened box.
        /// </summary>
        class SplitFace
        {
            public ISubMesh Submesh;
            public int IndexA, IndexB, IndexC;
            public Vector3 A;
            public Vector3 B;
            public Vector3 C;
            public BoundingBox3 BBox;
        }

        /// <summary>
        /// A grid cell. OriginalBBox is set to the cell's own box and is what AddFaces tests
        /// containment against. BBox starts out the same and is widened by Add with each face it
        /// receives, so faces placed by least growth pull it outward.
        /// </summary>
        class SplitBlock
        {
            public readonly int X, Y, Z;
            public BoundingBox3 BBox;
            public BoundingBox3 OriginalBBox;
            public IList<SplitFace> Faces = new List<SplitFace>(32);

            public SplitBlock(int x, int y, int z, Vector3 bboxMin, Vector3 size)
            {
                X = x;
                Y = y;
                Z = z;
                // The cell's min corner is the mesh box min plus the cell indices times the
                // per-axis cell size.
                var relativePos = bboxMin + size * new Vector3(X, Y, Z);
                OriginalBBox = BBox = new BoundingBox3(relativePos, relativePos + size);
            }

            public void Add(SplitFace face)
            {
                BBox.Union(ref face.BBox, ref BBox);
                Faces.Add(face);
            }
        }
    }
}
