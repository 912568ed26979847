/*
 * Collapses the submeshes of a mesh into one submesh per vertex source type by concatenating their
 * index streams in their original order. The mesh is changed in place and yielded back, and any
 * mesh that is neither separate-streams nor single-stream throws.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

#endregion

namespace Toe.ContentPipeline.Algorithms
{
   public class MergeSubmeshes : MeshRemappingPlugin
   {
      #region IPlugin Members
      public override IEnumerable<IPluginArgument> CommandLineArguments
      {
         get { yield return new PluginArgument("mergesubmeshes", Apply); }
      }
      #endregion

      #region Overrides of MeshRemappingPlugin
      public override IEnumerable<IMesh> ApplyToMesh(IMesh geometry)
      {
         // Only meshes with separate or single streams are supported; any other mesh type throws.
         if (geometry is SeparateStreamsMesh)
            return ApplyOnSeparateStreamMesh((SeparateStreamsMesh) geometry);
         if (geometry is SingleStreamMesh)
            return ApplyOnSingleStreamMesh((SingleStreamMesh) geometry);
         throw new NotImplementedContentPipelineException();
      }
      #endregion

      /// <summary>
      /// This is an iterator, so nothing changes until it is enumerated, which
      /// MeshRemappingPlugin.Apply does through ToList.
      /// </summary>
      private IEnumerable<IMesh> ApplyOnSeparateStreamMesh(SeparateStreamsMesh geometry)
      {
         // The lookup is filled before the Clear, so it still holds the old submeshes after the
         // list is emptied.
         var groups = geometry.Submeshes.ToLookup(a => a.VertexSourceType);
         geometry.Submeshes.Clear();
         foreach (var submeshes in groups)
         {
            // Each group takes the material of its first submesh; the other submeshes' materials
            // are not kept.
            var submesh = new SeparateStreamsSubmesh(geometry, submeshes.Key) { Material = submeshes.First().Material };
            // Every stream of the mesh is read from every submesh in the group.
            foreach (var streamKey in geometry.GetStreams())
               submesh.SetIndexStream(streamKey, submeshes.SelectMany(a => a.GetIndexReader(streamKey)).ToArray());
            geometry.Submeshes.Add(submesh);
         }
         yield return geometry;
      }

      private IEnumerable<IMesh> ApplyOnSingleStreamMesh(SingleStreamMesh geometry)
      {
         var groups = geometry.Submeshes.ToLookup(a => a.VertexSourceType);
         geometry.Submeshes.Clear();
         // Single-stream submeshes carry one index list, read under the Position key.
         foreach (var submeshes in groups)
            geometry.Submeshes.Add(new SingleStreamSubmesh(geometry, submeshes.Key, submeshes.SelectMany(a => a.GetIndexReader(StreamKey.Position)).ToArray()) { Material = submeshes.First().Material });
         yield return geometry;
      }
   }
}
