/*
 * Adds random skinning data to meshes that have none: each vertex gets four weights drawn at
 * random but shaped by its position, plus the fixed joints 0 to 3. The "randombones" command-line
 * option passes the scene to the inherited Apply, which reaches the mesh overload here. Meshes
 * that already hold a weight stream, and mesh types other than the two supported containers, come
 * back untouched. The two supported containers are changed in place and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    public class RandomBonesGenerator
        : VisitorPlugin, IPlugin
    {
        /// <summary>
        /// The argument text is ignored; the option acts only as a switch.
        /// </summary>
        private IScene GenerateRandomBones(string arg, IScene scene)
        {
            return Apply(scene);
        }

        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("randombones", GenerateRandomBones);
            }
        }

        /// <summary>
        /// Being an iterator, no test or change runs until the result is enumerated, and it always
        /// yields exactly one mesh.
        /// </summary>
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            if (geometry.GetStreams().Any(a => a == StreamKey.Weight))
                yield return geometry;
            else if (geometry is SingleStreamMesh)
                yield return Apply((SingleStreamMesh)geometry);
            else if (geometry is SeparateStreamsMesh)
                yield return Apply((SeparateStreamsMesh)geometry);
            else
                yield return geometry;
        }

        public IMesh Apply(SingleStreamMesh singleStreamMesh)
        {
            var positionStream = singleStreamMesh.GetStream(StreamKey.Position);
            singleStreamMesh.SetStream(
                StreamKey.Weight,
                GenerateRandomWeights(positionStream,
                positionStream.ConverterFactory));
            singleStreamMesh.SetStream(
                StreamKey.Joint,
                GenerateJoints(positionStream.Count,
                positionStream.ConverterFactory));
            return singleStreamMesh;
        }

        private IMeshStream GenerateJoints(int count, IStreamConverterFactory converterFactory)
        {
            // Every vertex gets the same joints, so the weights alone decide the blend.
            Vector4[] joints = new Vector4[count];
            Vector4 j = new Vector4(0, 1, 2, 3);
            for (int i = 0; i < joints.Length; i++)
            {
                joints[i] = j;
            }

            return new ArrayMeshStream<Vector4>(joints, converterFactory);
        }


        /// <summary>
        /// One generator is shared by all instances, so the weights differ from run to run.
        /// </summary>
        private readonly static Random random = new Random();
        private IMeshStream GenerateRandomWeights(IMeshStream stream, IStreamConverterFactory converterFactory)
        {
            var positions = stream.GetReader<Vector3>();
            var weights = new Vector4[positions.Count];
            for (int i = 0; i < weights.Length; i++)
            {
                var length = positions[i].Length;
                Vector4 w = new Vector4((float)random.NextDouble(), (float)random.NextDouble(),
                    (float)random.NextDouble(), (float)random.NextDouble());
                // A position farther than 0.5 from the origin gets a first weight of 100, so joint
                // 0 dominates: random (0.2, 0.3, 0.5, 0.4) becomes (100, 0.3, 0.5, 0.4), sum
                // 101.2, about 0.988 for joint 0.
                if (length > 0.5f)
                    w.X = 100;
                // Dividing by the sum makes the four weights add up to 1.
                var sum = w.X + w.Y + w.Z + w.W;
                weights[i] = w * (1 / sum);
            }

            return new ArrayMeshStream<Vector4>(weights, converterFactory);
        }

        public IMesh Apply(SeparateStreamsMesh separateStreamsMesh)
        {
            var positionStream = separateStreamsMesh.GetStream(StreamKey.Position);
            separateStreamsMesh.SetStream(
                StreamKey.Weight,
                GenerateRandomWeights(positionStream,
                positionStream.ConverterFactory));
            separateStreamsMesh.SetStream(
                StreamKey.Joint,
                GenerateJoints(positionStream.Count,
                positionStream.ConverterFactory));
            // Submeshes index each stream separately, so the weight and joint streams each get
            // their own copy of the position indices, and every corner reads the weight and joint
            // made for its position.
            foreach (var submesh in separateStreamsMesh.Submeshes)
            {
                var positionIndices = submesh.GetIndexStream(StreamKey.Position);
                submesh.SetIndexStream(StreamKey.Weight, positionIndices.ToArray());
                submesh.SetIndexStream(StreamKey.Joint, positionIndices.ToArray());

            }
            return separateStreamsMesh;
        }
    }
}
