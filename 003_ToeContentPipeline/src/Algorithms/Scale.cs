/*
 * Multiplies the spatial values of a scene by one factor: mesh vertex positions, node positions,
 * light radii that are set, and the position keys of complex animations. The factor comes from the
 * constructor, the Factor property or the "s=" / "scale=" command-line option, which parses it and
 * then runs the inherited Apply over the scene. Mesh position streams and animation position keys
 * are replaced with scaled copies, while nodes and lights are changed in place. Most of the work
 * sits in iterators, so nothing is scaled until their results are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    /// <summary>
    /// Scales geometry and animation by a factor.
    /// </summary>
    public class Scale
        : VisitorPlugin, IPlugin
    {
        /// <summary>
        /// A factor of 1, the default, leaves every value unchanged.
        /// </summary>
        float _scale = 1;
        public Scale()
        { }
        public Scale(float scale)
            : this()
        {
            _scale = scale;
        }

        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("s=|scale=", ParseScale);
            }
        }

        /// <summary>
        /// Gets and sets the scaling factor.
        /// </summary>
        public float Factor
        {
            get { return _scale; }
            set { _scale = value; }
        }

        private IScene ParseScale(string arg, IScene scene)
        {
            // Parsed with the invariant culture, so a decimal point reads the same on every
            // machine; text that is not a number throws before the scene is touched.
            _scale = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
            return Apply(scene);
        }

        /// <summary>
        /// Scales geometry.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            // The type check runs at once, but the scaling iterators returned here do nothing
            // until enumerated. Mesh types other than the two containers throw
            // NotSupportedException.
            if (geometry is ContentPipeline.Containers.SeparateStreamsMesh)
            {
                return ScaleSeparateStreamMesh((Toe.ContentPipeline.Containers.SeparateStreamsMesh)geometry);
            }
            else if (geometry is SingleStreamMesh)
            {
                return ScaleSingleStreamMesh((SingleStreamMesh)geometry);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Scale an animation.
        /// </summary>
        /// <param name="animation"></param>
        /// <returns></returns>
        public override IEnumerable<IAnimation> Apply(IAnimation animation)
        {
            // Only the position keys of a ComplexAnimation are scaled; other animations go to the
            // base implementation.
            if (animation is ComplexAnimation)
            {
                return ScaleComplexAnimation((ComplexAnimation)animation);
            }
            else
            {
                return base.Apply(animation);
            }
        }

        public override IEnumerable<INode> Apply(INode node)
        {
            node.Position *= _scale;
            yield return node;
        }

        public override IEnumerable<ILight> Apply(ILight light)
        {
            // A light without a radius keeps having none.
            if (light.Radius.HasValue)
                light.Radius = light.Radius * _scale;
            yield return light;
        }

        private IEnumerable<IAnimation> ScaleComplexAnimation(ComplexAnimation animation)
        {

            // The pairs are copied first, so the loop never enumerates the collection it is
            // clearing and refilling. Keys stay the same and only the values are multiplied.
            var keyvalues = animation.PositionAnimation.ToArray();
            animation.PositionAnimation.Clear();
            foreach (var kv in keyvalues)
            {
                animation.PositionAnimation.Add(kv.Key, kv.Value * _scale);
            }
            yield return animation;
        }

        private IEnumerable<IMesh> ScaleSingleStreamMesh(SingleStreamMesh geometry)
        {
            var stream = geometry.GetStream(StreamKey.Position);
            // Positions are read as four-component vectors, and the whole stream is replaced by a
            // new array stream that shares the old converter factory.
            var scaledVectors = stream.GetReader<Vector4>().Select(ScaleSingleStreamVertex).ToArray();
            geometry.SetStream(StreamKey.Position, new ArrayMeshStream<Vector4>(scaledVectors, stream.ConverterFactory));
            yield return geometry;
        }

        private IEnumerable<IMesh> ScaleSeparateStreamMesh(SeparateStreamsMesh geometry)
        {
            var stream = geometry.GetStream(StreamKey.Position);
            var scaledVectors = stream.GetReader<Vector4>().Select(ScaleSeparateStreamVertex).ToArray();
            geometry.SetStream(StreamKey.Position, new ArrayMeshStream<Vector4>(scaledVectors, stream.ConverterFactory));
            yield return geometry;
        }

        /// <summary>
        /// X, Y and Z are scaled and W is set to 1, so with a factor of 2, (1, 2, 3, 0) becomes (2,
        /// 4, 6, 1).
        /// </summary>
        Vector4 ScaleSingleStreamVertex(Vector4 a)
        {
            return new Vector4(
                    a.X * _scale,
                    a.Y * _scale,
                    a.Z * _scale,
                    1
                );
        }

        /// <summary>
        /// Same rule as the single-stream case: X, Y and Z are multiplied by the factor and W is
        /// forced to 1.
        /// </summary>
        Vector4 ScaleSeparateStreamVertex(Vector4 a)
        {
            return new Vector4(
                    a.X * _scale,
                    a.Y * _scale,
                    a.Z * _scale,
                    1
                );
        }
    }
}
