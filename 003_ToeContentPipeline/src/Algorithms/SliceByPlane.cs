/*
 * Cuts a mesh by a plane into a positive-side mesh and a negative-side mesh. Slice first asks the
 * plane which side the whole bounding box lies on, and if the box is on one side it returns the
 * mesh itself on that side. Otherwise it creates two empty meshes with a matching stream for every
 * source stream. For each source submesh it creates a pair of triangle submeshes with one index
 * list per stream. It then copies each triangle's values, for every stream, into the side its
 * corners lie on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Toe.Math;

namespace Toe.ContentPipeline.Algorithms
{
    public class SliceByPlane : VisitorPlugin
    {
        public static SliceResult<IMesh> Slice(IMesh geometry, Plane3 plane)
        {
            var result = new SliceResult<IMesh>();
            // A null mesh yields a result with both sides unset.
            if (geometry == null)
            {
                return result;
            }
            // GetSide returns null when the box reaches both sides; true means the whole box is on
            // the positive side, so the same mesh object is handed back on that side with no
            // copying.
            var boundingSafeSide = plane.GetSide(geometry.BoundingBox);
            if (boundingSafeSide != null)
            {   // optimization step to avoid complicated search when no intersection is found
                if (boundingSafeSide.Value)
                {
                    result.Positive = geometry;
                }
                else
                {
                    result.Negative = geometry;
                }
                return result;
            }
            result = new SliceResult<IMesh>(
                new Containers.SeparateStreamsMesh { Name = geometry.Name + "_pos", Id = geometry.Id + "_pos", },
                new Containers.SeparateStreamsMesh { Name = geometry.Name + "_neg", Id = geometry.Id + "_neg", });
            // One SplitStreams per stream key ties the source stream to its two new streams. These
            // are registered on the result meshes at once, so each side mesh has the same stream
            // keys as the source.
            var splitStreams = new List<SplitStreams>();
            foreach (var streamKey in geometry.GetStreams())
            {
                var s = new SplitStreams
                    {
                        Key = streamKey,
                        Source = geometry.GetStream(streamKey),
                        Positive = geometry.GetStream(streamKey).CreateDictionaryMeshStreamOfTheSameType(),
                        Negative = geometry.GetStream(streamKey).CreateDictionaryMeshStreamOfTheSameType(),
                    };
                splitStreams.Add(s);
                result.Positive.SetStream(streamKey, s.Positive);
                result.Negative.SetStream(streamKey, s.Negative);
            }

            foreach (var source in geometry.Submeshes)
            {
                var posSubmesh = ((Containers.SeparateStreamsMesh)result.Positive).CreateSubmesh(VertexSourceType.Triangles);
                posSubmesh.Material = source.Material;
                var negSubmesh = ((Containers.SeparateStreamsMesh)result.Negative).CreateSubmesh(VertexSourceType.Triangles);
                negSubmesh.Material = source.Material;
                var submeshSlice = new SliceResult<Containers.SeparateStreamsSubmesh>(posSubmesh, negSubmesh);
                var splitSubmeshStreams = new List<SplitSubmeshStreams>();
                // Each stream gets its own index list in this submesh, read through the source
                // submesh's index reader for the same key, because streams may be indexed
                // independently.
                foreach (var splitSubmeshStream in splitStreams)
                {
                    splitSubmeshStreams.Add(new SplitSubmeshStreams
                    {
                        Key = splitSubmeshStream.Key,
                        Source = splitSubmeshStream.Source,
                        Positive = splitSubmeshStream.Positive,
                        Negative = splitSubmeshStream.Negative,
                        SourceIndex = source.GetIndexReader(splitSubmeshStream.Key),
                        PositiveIndices = submeshSlice.Positive.SetIndexStream(splitSubmeshStream.Key, new List<int>()),
                        NegativeIndices = submeshSlice.Negative.SetIndexStream(splitSubmeshStream.Key, new List<int>()),
                    });
                }

                // The side tests use positions only, so a Position stream is required; without
                // one, First throws.
                var positions = splitSubmeshStreams.First(a => a.Key == StreamKey.Position).Source.GetReader<Vector3>();
                var positionIndices = source.GetIndexReader(StreamKey.Position);

                float e = 1E-06F;
                // The position indices are read three at a time as the corners of one triangle.
                for (int i = 0; i < positionIndices.Count; i += 3)
                {
                    Vector3 p1 = positions[positionIndices[i]];
                    Vector3 p2 = positions[positionIndices[i + 1]];
                    Vector3 p3 = positions[positionIndices[i + 2]];
                    float dist1 = plane.GetDistance(p1);
                    float dist2 = plane.GetDistance(p2);
                    float dist3 = plane.GetDistance(p3);
                    // With e = 1E-06, a vertex within e of the plane counts for either side. A
                    // triangle lying in the plane passes this first test and goes to the negative
                    // side. Example: distances (-0.5, 0, 0.0000005) all fall below e, so the
                    // triangle goes negative.
                    if (dist1 < e && dist2 < e && dist3 < e)
                    {
                        foreach (var items in splitSubmeshStreams)
                        {
                            // Add returns the index the value has in the side's stream, and that
                            // index is appended, so every stream lists the corners in the same
                            // order.
                            items.NegativeIndices.Add(items.Negative.Add(items.Source[items.SourceIndex[i + 0]]));
                            items.NegativeIndices.Add(items.Negative.Add(items.Source[items.SourceIndex[i + 1]]));
                            items.NegativeIndices.Add(items.Negative.Add(items.Source[items.SourceIndex[i + 2]]));
                        }
                    }
                    else if (dist1 > -e && dist2 > -e && dist3 > -e)
                    {
                        foreach (var items in splitSubmeshStreams)
                        {
                            items.PositiveIndices.Add(items.Positive.Add(items.Source[items.SourceIndex[i + 0]]));
                            items.PositiveIndices.Add(items.Positive.Add(items.Source[items.SourceIndex[i + 1]]));
                            items.PositiveIndices.Add(items.Positive.Add(items.Source[items.SourceIndex[i + 2]]));
                        }
                    }
                }
            }
            // A side whose Count is zero is reported as null rather than as an empty mesh.
            return new SliceResult<IMesh>(
                result.Positive.Count > 0 ? result.Positive : null,
                result.Negative.Count > 0 ? result.Negative : null);
        }

        /// <summary>
        /// Pairs one source stream with the streams that receive its values on each side.
        /// </summary>
        internal class SplitStreams
        {
            public StreamKey Key;
            public IMeshStream Negative;
            public IMeshStream Positive;
            public IMeshStream Source;
        }

        /// <summary>
        /// Adds, for one submesh, the source index list for this stream and the new index lists
        /// being filled for each side.
        /// </summary>
        internal class SplitSubmeshStreams : SplitStreams
        {
            public List<int> PositiveIndices { get; set; }

            public List<int> NegativeIndices { get; set; }

            public IList<int> SourceIndex { get; set; }
        }
    }
}
