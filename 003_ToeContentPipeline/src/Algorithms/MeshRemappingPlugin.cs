/*
 * Base class for plugins that replace meshes and then point scene nodes at the replacements. Apply
 * on a mesh runs ApplyToMesh eagerly and records the result under the original mesh. Apply on a
 * node then swaps each mesh and occluder reference for that recorded list, so meshes must be
 * processed before the nodes that use them.
 */
#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace Toe.ContentPipeline.Algorithms
{
   public abstract class MeshRemappingPlugin : VisitorPlugin
   {
      #region IMeshVisitor Members
      public override IEnumerable<IMesh> Apply(IMesh geometry)
      {
         var list = ApplyToMesh(geometry).ToList();
         // A second call for the same mesh overwrites the earlier mapping.
         _remapping[geometry] = list;
         return list;
      }
      #endregion

      public abstract IEnumerable<IMesh> ApplyToMesh(IMesh mesh);

      private readonly Dictionary<IMesh, IList<IMesh>> _remapping = new Dictionary<IMesh, IList<IMesh>>();

      #region Overrides of VisitorPlugin
      public override IEnumerable<INode> Apply(INode node)
      {
         var newNode = new Node(node);
         newNode.Meshes.Clear();
         // One mesh may expand into several references, and a mesh with no recorded result is kept
         // as it is.
         foreach (IMesh mesh in node.Meshes.Select(a => a.Mesh).SelectMany(GetMeshes))
            newNode.Meshes.Add(new MeshReference(mesh));
         newNode.Occluders.Clear();
         foreach (IMesh mesh in node.Occluders.Select(a => a.Mesh).SelectMany(GetMeshes))
            newNode.Occluders.Add(new MeshReference(mesh));
         UpdateNode(newNode);
         yield return newNode;
      }

      /// <summary>
      /// Hook for subclasses to adjust the copied node before it is yielded.
      /// </summary>
      protected virtual void UpdateNode(Node newNode) { }
      #endregion

      protected IList<IMesh> GetMeshes(IMesh mesh)
      {
         IList<IMesh> result;
         if (_remapping.TryGetValue(mesh, out result)) return result;
         return new[] {mesh};
      }
   }
}
