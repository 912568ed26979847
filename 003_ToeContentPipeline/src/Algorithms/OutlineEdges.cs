/*
 * Yields the input mesh first and then a new SingleStreamMesh whose name and id are the input's
 * with an "_outline" suffix; the new mesh carries only that name and id.
 */
using System.Collections.Generic;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
    public class OutlineEdges : VisitorPlugin, IPlugin
    {
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            // Both meshes come out of Apply, the original first, so the original is kept rather
            // than replaced.
            yield return geometry;
            yield return CreateOutlineEdges(geometry);
        }

        private IMesh CreateOutlineEdges(IMesh geometry)
        {
            var outline = new SingleStreamMesh()
            {
                Name = $"{geometry.Name}_outline",
                Id = $"{geometry.Id}_outline"
            };
            var positionReader = geometry.GetStreamReader<Vector3>(StreamKey.Position);
            var normalReader = geometry.GetStreamReader<Vector3>(StreamKey.Normal);
            return outline;
        }        
    }
}
