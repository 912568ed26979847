/*
 * Simplifies triangle geometry by merging two adjacent triangles into one wherever a corner of
 * their shared edge lies on a straight line through both triangles, so that corner can be dropped.
 * ApplyToMesh builds a new separate-streams mesh. It turns each triangle, strip or fan submesh
 * into Face records holding corner positions and index-buffer slots, scans them through an edge
 * map pass after pass until a pass makes no merge, then writes them back with
 * CreateSubmeshFromFaces. Other submeshes are copied by CopySubmesh. Both writers append into the
 * same stream pairs, which are prepared once per mesh.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;

#endregion

namespace Toe.ContentPipeline.Algorithms
{
   public class MergeEdges : MeshRemappingPlugin
   {
      #region IPlugin Members
      public override IEnumerable<IPluginArgument> CommandLineArguments
      {
         get { yield return new PluginArgument("mergeedges", Apply); }
      }
      #endregion

      #region Overrides of MeshRemappingPlugin
      public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh)
      {
         var res = new SeparateStreamsMesh
            {
               Name = mesh.Name,
               Id = mesh.Id
            };
         // Prepared once, so every submesh of the mesh appends into the same target streams of
         // res.
         var resStreams = StreamConversionCollection.PrepareDictionaries(mesh, res);
         var positions = mesh.GetStreamReader<Vector3>(StreamKey.Position);
         foreach (var submesh in mesh.Submeshes)
            switch (submesh.VertexSourceType)
            {
               case VertexSourceType.Triangles:
               case VertexSourceType.TriangleStrip:
               case VertexSourceType.TriangleFan:
                  {
                     var positionIndices = submesh.GetIndexReader(StreamKey.Position);
                     // Faces keep index-buffer slots rather than position indices, so every index
                     // stream of the submesh can later be rebuilt from the same three slots.
                     var faces = submesh.GetFaces().Select(a => new Face(a, positionIndices, positions)).ToList();
                     // Each merge replaces two faces with one, so the face count falls with every
                     // change and the loop ends once a full pass merges nothing.
                     while (true)
                     {
                        var changed = false;
                        var edgeMap = ExtractEdgeMap(faces);
                        // The bound is fixed when the pass starts, and the map holds only faces
                        // that existed then, so faces appended during this pass are neither
                        // visited nor matched until the next pass.
                        for (var index = faces.Count - 1 ; index >= 0 ; index--)
                        {
                           var faceA = faces[index];
                           if (faceA.IsDeleted) continue;
                           var j = -1;
                           foreach (var edgeA in faceA.Edges)
                           {
                              j++;
                              // A neighbour with consistent winding stores the shared edge in the
                              // opposite direction, so the reversed edge is the lookup key.
                              var edgeB = new Edge(edgeA.B, edgeA.A);
                              List<FaceRef> match;
                              if (!edgeMap.TryGetValue(edgeB, out match)) continue;
                              foreach (var faceRef in match)
                              {
                                 var faceB = faceRef.Face;
                                 // The map was built at the start of the pass and still lists
                                 // faces already merged away during it.
                                 if (faceB.IsDeleted) continue;
                                 // The +3 keeps the argument non-negative, because C# % can return
                                 // a negative result; for j = 0 this gives GetEdgeAt(2), the edge
                                 // C to A, which ends at edgeA.A, while edge1A starts at edgeA.B.
                                 var edge0A = faceA.GetEdgeAt(j - 1 + 3);
                                 var edge1A = faceA.GetEdgeAt(j + 1);
                                 // In faceB the shared edge runs from edgeA.B to edgeA.A, so
                                 // edge0B ends at edgeA.B and edge1B starts at edgeA.A.
                                 var edge0B = faceB.GetEdgeAt(faceRef.Start - 1 + 3);
                                 var edge1B = faceB.GetEdgeAt(faceRef.Start + 1);
                                 // Both edges meet at edgeA.A; when they point the same way, that
                                 // corner is removed. Example: A = (1,0,0),(0,1,0),(0,0,0) with j
                                 // = 0 and B = (0,1,0),(1,0,0),(2,0,0) with Start = 0 give
                                 // (0,0,0),(2,0,0),(0,1,0), which keeps the winding.
                                 if (AreCollinear(edge0A, edge1B))
                                 {
                                    faceA.IsDeleted = true;
                                    faceB.IsDeleted = true;
                                    faces.Add(new Face
                                       {
                                          A = edge0A.A,
                                          B = edge1B.B,
                                          C = edgeA.B,
                                          IndexA = faceA.GetIndexAt(j + 2),
                                          IndexB = faceB.GetIndexAt(faceRef.Start + 2),
                                          IndexC = faceA.GetIndexAt(j + 1)
                                       });
                                    changed = true;
                                    // faceA is now deleted, so the jump leaves both edge loops and
                                    // moves on to the next face.
                                    goto end;
                                 }
                                 // This is the mirror case: both edges meet at edgeA.B, which is
                                 // dropped, and edgeA.A is kept.
                                 if (AreCollinear(edge0B, edge1A))
                                 {
                                    faceA.IsDeleted = true;
                                    faceB.IsDeleted = true;
                                    faces.Add(new Face
                                       {
                                          A = edge0B.A,
                                          B = edge1A.B,
                                          C = edgeA.A,
                                          IndexA = faceB.GetIndexAt(faceRef.Start + 2),
                                          IndexB = faceA.GetIndexAt(j + 2),
                                          IndexC = faceA.GetIndexAt(j)
                                       });
                                    changed = true;
                                    goto end;
                                 }
                              }
                           }
                        end: ;
                        }
                        if (!changed) break;
                        // Deleted faces are dropped before the next pass rebuilds the edge map.
                        faces = faces.Where(a => !a.IsDeleted).ToList();
                     }
                     // The output is always a plain triangle list, even when the source was a
                     // strip or a fan.
                     CreateSubmeshFromFaces(res, submesh, resStreams, faces);
                  }
                  break;
               default:
                  CopySubmesh(res, submesh, resStreams);
                  break;
            }
         yield return res;
      }

      /// <summary>
      /// Each face is stored under each of its three edges, with that edge's start.
      /// </summary>
      private Dictionary<Edge, List<FaceRef>> ExtractEdgeMap(List<Face> faces)
      {
         var edgeMap = new Dictionary<Edge, List<FaceRef>>();
         foreach (var face in faces)
            for (var start = 0; start < 3; start++)
               edgeMap.GetOrAdd(face.GetEdgeAt(start), e => new List<FaceRef>()).Add(new FaceRef(face, start));
         return edgeMap;
      }

      /// <summary>
      /// A dot product below zero rejects opposite directions. The cross-product test uses a fixed
      /// absolute threshold, so longer edges allow a smaller angle. (1,0,0) and (2,0,0) pass;
      /// (1,0,0) and (-1,0,0) fail; a zero-length edge always passes.
      /// </summary>
      private bool AreCollinear(Edge facePostEdge, Edge otherPreEdge)
      {
         var aDirection = facePostEdge.B - facePostEdge.A;
         var bDirection = otherPreEdge.B - otherPreEdge.A;
         if (Vector3.Dot(aDirection, bDirection) < 0.0f) return false;
         var determinant = Vector3.Cross(aDirection, bDirection);
         return determinant.LengthSquared < 0.000001f;
      }

      /// <summary>
      /// Serves as a dictionary key compared by value over both endpoints, so direction matters:
      /// (p, q) and (q, p) are different keys.
      /// </summary>
      private struct Edge
      {
         public readonly Vector3 A;
         public readonly Vector3 B;

         public Edge(Vector3 a, Vector3 b)
         {
            A = a;
            B = b;
         }
      }

      private class FaceRef
      {
         public readonly MergeEdges.Face Face;
         /// <summary>
         /// Start is the position (0 to 2) of the keyed edge within Face, so a caller can reach
         /// that face's neighbouring edges at Start - 1 and Start + 1.
         /// </summary>
         public readonly int Start;

         public FaceRef(MergeEdges.Face face, int start)
         {
            Face = face;
            Start = start;
         }
      }

      private class Face
      {
         public Vector3 A, B, C;
         /// <summary>
         /// These are slots in the submesh's index streams, not vertex indices; positions are read
         /// through them once, in the constructor.
         /// </summary>
         public int IndexA, IndexB, IndexC;
         public bool IsDeleted;
         public Face() { }

         public Face(FaceIndices faceIndices, IList<int> posIndices, IList<Vector3> positions)
         {
            IndexA = faceIndices.A;
            IndexB = faceIndices.B;
            IndexC = faceIndices.C;
            A = positions[posIndices[IndexA]];
            B = positions[posIndices[IndexB]];
            C = positions[posIndices[IndexC]];
         }

         public IEnumerable<Edge> Edges
         {
            get
            {
               yield return new Edge(A, B);
               yield return new Edge(B, C);
               yield return new Edge(C, A);
            }
         }

         protected Vector3 this[int index]
         {
            get
            {
               switch (index)
               {
                  case 0:
                     return A;
                  case 1:
                     return B;
                  case 2:
                     return C;
                  default:
                     throw new IndexOutOfRangeException();
               }
            }
         }

         /// <summary>
         /// start is taken mod 3, and the edge runs from that corner to the next, so callers must
         /// pass a non-negative value.
         /// </summary>
         public Edge GetEdgeAt(int start)
         {
            return new Edge(this[start % 3], this[(start + 1) % 3]);
         }

         /// <summary>
         /// Wraps mod 3 just like GetEdgeAt, so for j = 2, j + 2 gives slot 1.
         /// </summary>
         public int GetIndexAt(int index)
         {
            switch (index % 3)
            {
               case 0:
                  return IndexA;
               case 1:
                  return IndexB;
               case 2:
                  return IndexC;
               default:
                  throw new IndexOutOfRangeException();
            }
         }
      }

      /// <summary>
      /// For each index stream, each face's three slots are read through the source index reader,
      /// the value is added to the target stream, and the index returned by the target is stored.
      /// </summary>
      private static void CreateSubmeshFromFaces(SeparateStreamsMesh res, ISubMesh submesh,
         StreamConversionCollection resStreams, List<Face> faces)
      {
         var resSubmesh = res.CreateSubmesh(VertexSourceType.Triangles);
         resSubmesh.Name = submesh.Name;
         resSubmesh.Material = submesh.Material;
         foreach (var streamKey in submesh.GetIndexKeys())
         {
            var newIndices = new List<int>();
            var streams = resStreams[streamKey];
            var indexReader = submesh.GetIndexReader(streamKey);
            foreach (var face in faces)
            {
               newIndices.Add(streams.Target.Add(streams.Source[indexReader[face.IndexA]]));
               newIndices.Add(streams.Target.Add(streams.Source[indexReader[face.IndexB]]));
               newIndices.Add(streams.Target.Add(streams.Source[indexReader[face.IndexC]]));
            }
            resSubmesh.SetIndexStream(streamKey, newIndices);
         }
      }

      /// <summary>
      /// Keeps the original vertex source type and copies every index stream through CopyRange.
      /// </summary>
      private static void CopySubmesh(SeparateStreamsMesh res, ISubMesh submesh, StreamConversionCollection resStreams)
      {
         var resSubmesh = res.CreateSubmesh(submesh.VertexSourceType);
         resSubmesh.Name = submesh.Name;
         resSubmesh.Material = submesh.Material;
         foreach (var streamKey in submesh.GetIndexKeys())
         {
            var newIndices = new List<int>();
            var streams = resStreams[streamKey];
            newIndices.AddRange(streams.CopyRange(submesh.GetIndexReader(streamKey)));
            resSubmesh.SetIndexStream(streamKey, newIndices);
         }
      }
      #endregion
   }
}
