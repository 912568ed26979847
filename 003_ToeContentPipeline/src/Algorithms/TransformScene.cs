using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    /// <summary>
    /// Multiplies positional vectors in scene by specified transformation
    /// matrix. Normals are transformed without translation; quaternion based
    /// rotations are left unchanged unless a derived class overrides it.
    /// </summary>
    public abstract class TransformScene : VisitorPlugin, IPlugin
    {
        /// <summary>
        /// Positional transformation matrix.
        /// </summary>
        protected Matrix4 _transformation;

        /// <summary>
        /// Initializes this plugin instance.
        /// </summary>
        /// <param name="transformation">
        /// Transformation matrix which is applied on
        /// all positional vectors within scene.
        /// </param>
        public TransformScene(Matrix4 transformation)
        {
            _transformation = transformation;
        }

        /// <summary>
        /// Applies scaling and rotation transformations to specified geometry.
        /// </summary>
        /// <param name="geometry">Geometry to be transformed.</param>
        /// <returns>
        /// Geometry with positional vectors as it was transformed with provided matrix.
        /// </returns>
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            var separateStreamsMesh = geometry as SeparateStreamsMesh;
            if (separateStreamsMesh != null)
            {
                return ScaleSeparateStreamMesh(separateStreamsMesh);
            }
            {
                var joinedStreamsMesh = geometry as SingleStreamMesh;
                if (joinedStreamsMesh != null)
                {
                    return ScaleSingleStreamMesh(joinedStreamsMesh);
                }
            }
            // Only SeparateStreamsMesh and SingleStreamMesh are handled; any other mesh type
            // throws.
            throw new NotImplementedException();
        }

        public override IEnumerable<IAnimation> Apply(IAnimation animation)
        {
            var complexAnimation = animation as ComplexAnimation;
            if (complexAnimation != null)
            {
                return ScaleComplexAnimation(complexAnimation);
            }
            // Animations other than ComplexAnimation go to the base visitor behaviour unchanged by
            // this class.
            return base.Apply(animation);
        }

        public override IEnumerable<INode> Apply(INode node)
        {
            node.Position = Transform(node.Position);
            // The base Rotate(Quaternion) returns its input, so node rotations stay as they were
            // unless a derived class overrides it.
            node.Rotation = Rotate(node.Rotation);
            // The node is changed in place and yielded back as the single result.
            yield return node;
        }

        /// <summary>
        /// Applies transformations to position keys of complex animation.
        /// </summary>
        /// <param name="animation">Animation to be transformed.</param>
        /// <returns>
        /// Animation which position keys have been transformed
        /// with provided matrix.
        /// </returns>
        private IEnumerable<IAnimation> ScaleComplexAnimation(
            ComplexAnimation animation)
        {
            // The keys are copied to an array before Clear, since rebuilding the collection while
            // enumerating it would lose or skip keys. Each time keeps its key; only the position
            // value is transformed.
            var animationKeys = animation.PositionAnimation.ToArray();
            animation.PositionAnimation.Clear();
            foreach (var animationKey in animationKeys)
            {
                animation.PositionAnimation.Add(
                    animationKey.Key,
                    Transform(animationKey.Value));
            }
            // The same animation instance is changed in place and returned as the only result.
            yield return animation;
        }

        /// <summary>
        /// Applies transformations to joined mesh stream geometry.
        /// </summary>
        /// <param name="geometry">Geometry to be transformed.</param>
        /// <returns>
        /// Joined mesh stream geometry which has been transformed
        /// with provided matrix.
        /// </returns>
        private IEnumerable<IMesh> ScaleSingleStreamMesh(
            SingleStreamMesh geometry)
        {
            // The position stream is read without a null check, so a mesh must carry positions;
            // only the normal stream is optional.
            var positionStream = geometry.GetStream(StreamKey.Position);
            // ToArray forces every position to be transformed now, before the stream is replaced,
            // rather than lazily reading the old stream afterwards.
            var positions = positionStream.GetReader<Vector4>().
                Select(position => Transform(position)).ToArray();
            geometry.SetStream(
                StreamKey.Position,
                new ArrayMeshStream<Vector4>(
                    positions,
                    positionStream.ConverterFactory));

            var normalStream = geometry.GetStream(StreamKey.Normal);
            // Meshes without normals are valid; in that case only positions are transformed.
            if (normalStream != null)
            {
                var normals = normalStream.GetReader<Vector3>().
                    Select(normal => Rotate(normal)).ToArray();
                geometry.SetStream(
                    StreamKey.Normal,
                    new ArrayMeshStream<Vector3>(
                        normals,
                        normalStream.ConverterFactory));
            }
            // The mesh is changed in place; the sequence holds just this instance.
            yield return geometry;
        }

        /// <summary>
        /// Applies transformations to separate streams geometry.
        /// </summary>
        /// <param name="geometry">Geometry to be transformed.</param>
        /// <returns>
        /// Separate streams geometry which has been transformed
        /// with provided matrix.
        /// </returns>
        private IEnumerable<IMesh> ScaleSeparateStreamMesh(
            SeparateStreamsMesh geometry)
        {
            var positionStream = geometry.GetStream(StreamKey.Position);
            var positions = positionStream.GetReader<Vector4>().
                Select(position => Transform(position)).ToArray();
            geometry.SetStream(
                StreamKey.Position,
                new ArrayMeshStream<Vector4>(
                    positions,
                    positionStream.ConverterFactory));

            var normalStream = geometry.GetStream(StreamKey.Normal);
            if (normalStream != null)
            {
                var normals = normalStream.GetReader<Vector3>().
                    Select(normal => Rotate(normal)).ToArray();
                geometry.SetStream(
                    StreamKey.Normal,
                    new ArrayMeshStream<Vector3>(
                        normals,
                        normalStream.ConverterFactory));
            }
            yield return geometry;
        }

        /// <summary>
        /// Rotates quaternion by current transformation matrix.
        /// </summary>
        /// <param name="quaternion">
        /// Quaternion which is transformed with current transformation matrix.
        /// </param>
        /// <returns>Transformed quaternion.</returns>
        protected virtual Quaternion Rotate(Quaternion quaternion)
        {
            // Rotations are left unchanged here; derived classes may override this to apply the
            // matrix rotation.
            return quaternion;
        }

        /// <summary>
        /// Rotates vector by current transformation matrix.
        /// </summary>
        /// <param name="vector3">
        /// Vector3 which is transformed with current transformation matrix.
        /// </param>
        /// <returns>Transformed vector.</returns>
        protected virtual Vector3 Rotate(Vector3 vector3)
        {
            Vector3 v;
            // TransformVector ignores the translation row, so normals pick up rotation and scale
            // only. A normal (0,1,0) under a matrix that only translates by (5,0,0) stays (0,1,0).
            Vector3.TransformVector(ref vector3, ref _transformation, out v);
            return v;
        }

        /// <summary>
        /// Transforms vector by current transformation matrix.
        /// </summary>
        /// <param name="vector3">
        /// Vector3 which is transformed with current transformation matrix.
        /// </param>
        /// <returns>Transformed vector.</returns>
        protected virtual Vector3 Transform(Vector3 vector3)
        {
            Vector3 v;
            // Transform includes the translation row, unlike Rotate, so node positions move with
            // the matrix.
            Vector3.Transform(ref vector3, ref _transformation, out v);
            return v;
        }

        /// <summary>
        /// Transforms vector by current transformation matrix.
        /// </summary>
        /// <param name="vector4">
        /// Vector4 which is transformed with current transformation matrix.
        /// </param>
        /// <returns>Transformed vector.</returns>
        protected virtual Vector4 Transform(Vector4 vector4)
        {
            Vector4 v;
            // Vector4.Transform uses the w component as given, so translation is applied in
            // proportion to w; a position with w = 0 gets no translation.
            Vector4.Transform(ref vector4, ref _transformation, out v);
            return v;
        }
    }
}
