/*
 * Merges adjacent, nearly coplanar triangles of each submesh into larger polygons and
 * retriangulates each one with fewer triangles. The plugin runs when the "optimizepolygons"
 * argument is given. For each submesh, ExtractPolygons makes one polygon per triangle and
 * GroupConnectedPolygons merges neighbours across shared reversed edges. GetChains links each
 * polygon's remaining edges into closed loops, and RemoveUnnecessaryPoints drops collinear points
 * and projects each loop to 2D. Triangulate then fills the counterclockwise outline, with
 * clockwise loops as holes, using Poly2Tri. Whenever a step yields nothing usable or throws, that
 * polygon keeps its original triangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline.Containers;
using Poly2Tri;

namespace Toe.ContentPipeline.Algorithms
{
	public class PolygonOptimizer : MeshRemappingPlugin
	{
	    public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("optimizepolygons", OptimizePolygons);
            }
        }

	    /// <summary>
	    /// The argument text is ignored; the whole scene goes through the base class Apply.
	    /// </summary>
	    private IScene OptimizePolygons(string arg, IScene scene)
	    {
            return Apply(scene);
        }

	    public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh)
	    {
	        yield return OptimizeMeshPolygons(mesh);
	    }

        /// <summary>
        /// Separate-stream meshes are converted to a single stream first. Any other mesh type is
        /// returned unchanged.
        /// </summary>
        private IMesh OptimizeMeshPolygons(IMesh geometry)
        {
            SingleStreamMesh res = null;
            if (geometry is SingleStreamMesh)
            {
                res = geometry.OptimizeAsSignleStreamMesh();
            }
            else if (geometry is SeparateStreamsMesh)
            {
                res = geometry.ConvertToSignleStreamMesh();
            }
            else
            {
                return geometry;
            }

	        for (int i = 0; i < res.Submeshes.Count; i++)
	        {
	            OptimizeSubmesh(res, i);
	        }

            return res;
        }

        private void OptimizeSubmesh(SingleStreamMesh res, int submeshIndex)
        {
            var positions = res.GetStreamReader<Vector3>(StreamKey.Position);
            var polygons = ExtractPolygons(res.Submeshes[submeshIndex], positions);

            // Each directed edge is keyed by its (A, B) pair, so a neighbour with the same winding
            // can be found under the reversed (B, A) key.
            var allEdges = polygons.SelectMany(a => a.Edges).ToLookup(a => new EdgeIndices(a.A, a.B));
            polygons = GroupConnectedPolygons(allEdges, polygons);

            var facesList = new List<FaceIndices>();
            foreach (var polygon in polygons)
            {
                // A zero normal gives no plane to project onto, and a lone triangle has nothing to
                // merge, so both keep their input triangles.
                if (polygon.Normal == Vector3.Zero || polygon.OriginalTriangles.Count == 1)
                {
                    facesList.AddRange(polygon.OriginalTriangles);
                    continue;
                }

                // Keeps only the edges whose AmbiguousEdge key occurs once in the polygon. A pair
                // of edges cancelled during merging shares a key and so drops out here.
                var innerEdges = polygon.Edges
                    .ToLookup(a => new AmbiguousEdge<int>(a.A, a.B))
                    .Where(a => a.Count() == 1)
                    .SelectMany(a => a)
                    .ToList();

                var initialEdge = polygon.Edges[0];
                var edgeVector = positions[initialEdge.B] - positions[initialEdge.A];
                var unitX = edgeVector;
                // The basis is built as unitY = Normal × edge, which makes unitX × unitY point
                // along the normal. A loop that winds around the normal therefore keeps that
                // winding after projection.
                var unitY = Vector3.Cross(polygon.Normal, unitX);
                unitX.Normalize();
                unitY.Normalize();


                var chains = GetChains(innerEdges).ToList();

                // GetChains returns nothing when any vertex has no outgoing edge or more than one.
                // Such a polygon is left as it was.
                if (chains.Count == 0)
                {
                    facesList.AddRange(polygon.OriginalTriangles);
                    continue;
                } 

                // Chains are grouped by their winding in the projected plane.
                var directionChains = chains
                        .Select(a => RemoveUnnecessaryPoints(a, positions, unitX, unitY))
                        .ToList()
                        .ToLookup(a => a.Direction);

                if (directionChains.Count == 0)
                {
                        continue;
                } 
                else if (directionChains.Count == 1 && directionChains.First().Key == Direction.Clockwise)
                {
                    facesList.AddRange(polygon.OriginalTriangles);
                    continue;
                }

                try
                {
                    // Exactly one counterclockwise chain is required, because Single throws
                    // otherwise and the catch below restores the input. Triangulate is an
                    // iterator, so all of its work runs during ToList inside this try.
                    var faces = Triangulate(directionChains[Direction.Counterclockwise].Single(), directionChains[Direction.Clockwise]).ToList();

                    if (faces.Count == 0)
                    {
                        facesList.AddRange(polygon.OriginalTriangles);
                    } 
                    else
                    {
                        facesList.AddRange(faces);
                    }
                }
                catch (Exception)
                {
                    facesList.AddRange(polygon.OriginalTriangles);
                }

 
            }

            // The rebuilt face list replaces the submesh, keeping its name and material.
            res.Submeshes[submeshIndex] = new SingleStreamSubmesh(res, VertexSourceType.Triangles, ListStrip.ToTriangles(facesList))
                { Name = res.Submeshes[submeshIndex].Name, Material = res.Submeshes[submeshIndex].Material };
        }


        class NXY
        {
            public NXY(int i, Vector2 vector2)
            {
            }
        }

        /// <summary>
        /// Indices holds mesh vertex indices; Projection2D holds their 2D coordinates in the same
        /// order.
        /// </summary>
        class OptimizedChain
        {
            public List<Vector2> Projection2D { get; set; }
            public Direction Direction;
            public Vector3 UnitX { get; set; }
            public Vector3 UnitY { get; set; }

            public readonly List<int> Indices = new List<int>();
        }
        class Polygon
        {
            public List<Edge> Edges;
            public Vector3 Normal;
            public List<FaceIndices> OriginalTriangles;

        }

        class Edge
        {
            public int A;
            public int B;
            /// <summary>
            /// Set when a reversed edge pair is cancelled or merged. GetChains reuses it to mark
            /// edges already walked.
            /// </summary>
            public bool IsDeleted;
            public Polygon Polygon;
        }

        private Vector2 Project(Vector3 point, Vector3 x, Vector3 y)
        {
            return new Vector2(Vector3.Dot(point, x), Vector3.Dot(point, y));
        }

        private static List<Polygon> GroupConnectedPolygons(ILookup<EdgeIndices, Edge> allEdges, List<Polygon> polygons)
        {
            // The Where runs after ToList, so it is evaluated lazily per element. Edges deleted
            // earlier in this loop are skipped when they are reached.
            foreach (var edge in allEdges.SelectMany(a => a)
                    .ToList().Where(a => !a.IsDeleted))
            {
                if (edge.IsDeleted)
                {
                    throw new Exception();
                }
                foreach (var altEdge in allEdges[new EdgeIndices(edge.B, edge.A)].Where(a => !a.IsDeleted))
                {
                    if (altEdge.IsDeleted)
                    {
                        throw new Exception();
                    }
                    var polygon1 = edge.Polygon;
                    var polygon2 = altEdge.Polygon;
                    // Both edges already belong to the same merged polygon, so the pair is
                    // cancelled as interior.
                    if (polygon1 == polygon2)
                    {
                        edge.IsDeleted = true;
                        altEdge.IsDeleted = true;
                        break;
                    }

                    // Normals are unit length, so a dot product within 0.001 of 1 means the angle
                    // is under about 2.56 degrees (acos 0.999). A zero-normal polygon is always
                    // absorbed into its neighbour, so the survivor keeps the non-zero normal when
                    // there is one.
                    if (System.Math.Abs(Vector3.Dot(polygon1.Normal, polygon2.Normal) - 1) < 0.001f
                        || polygon1.Normal == Vector3.Zero
                        || polygon2.Normal == Vector3.Zero)
                    {
                        if (polygon1.Normal == Vector3.Zero)
                        {
                            MergePolygons(altEdge, edge);
                        }
                        else
                        {
                            MergePolygons(edge, altEdge);
                        }

                        break;
                    }
                }
            }

            // Polygons emptied by merging are dropped.
            polygons = polygons.Where(a => a.Edges.Count != 0).ToList();
            return polygons;
        }

        /// <summary>
        /// The first edge's polygon survives. It takes over the second polygon's edges and
        /// triangles and becomes the owner of each moved edge.
        /// </summary>
        private static void MergePolygons(Edge edge, Edge altEdge)
        {
            var polygon1 = edge.Polygon;
            var polygon2 = altEdge.Polygon;


            polygon1.Edges.AddRange(polygon2.Edges);
            foreach (var edge2 in polygon2.Edges)
            {
                edge2.Polygon = polygon1;
            }
            polygon2.Edges.Clear();

            polygon1.OriginalTriangles.AddRange(polygon2.OriginalTriangles);
            polygon2.OriginalTriangles.Clear();

            edge.IsDeleted = true;
            altEdge.IsDeleted = true;
        }

        private static List<Polygon> ExtractPolygons(ISubMesh submesh, IList<Vector3> positions)
        {
            var polygons = new List<Polygon>();
            foreach (var face in submesh.GetFaces(StreamKey.Position))
            {
                var altV0 = positions[face.B] - positions[face.A];
                var altV1 = positions[face.C] - positions[face.A];

                var cross = Vector3.Cross(altV0, altV1);

                var l = cross.Length;
                // A triangle with a repeated index is discarded. A collinear triangle with
                // distinct indices is kept with a zero normal, so a neighbour can absorb it.
                if (l < 0.000001f)
                {
                    if (face.A == face.B || face.A == face.C || face.B == face.C)
                    {
                        continue;
                    }
                    cross = Vector3.Zero;
                }
                else
                {
                    cross *= (1.0f/l);
                }

                var polygon = new Polygon
                {
                    Normal = cross,
                };

                var edge1 = new Edge { A = face.A, B = face.B, Polygon = polygon };
                var edge2 = new Edge { A = face.B, B = face.C, Polygon = polygon };
                var edge3 = new Edge { A = face.C, B = face.A, Polygon = polygon };
                polygon.Edges = new List<Edge>(3) { edge1, edge2, edge3 };
                polygon.OriginalTriangles = new List<FaceIndices>() { face };
                polygons.Add(polygon);
            }
            return polygons;
        }

        private IEnumerable<FaceIndices> Triangulate(OptimizedChain solid, IEnumerable<OptimizedChain> holes)
	    {
            // Map from each Poly2Tri VertexCode to the mesh vertex index. A triangle corner
            // missing from it raises the wrapped error below.
            Dictionary<uint, int> map = new Dictionary<uint, int>();
            var solidPoly = GetP2TPoly(solid, map);
	        foreach (var hole in holes)
	        {
	            solidPoly.AddHole(GetP2TPoly(hole, map));
	        }

	        var polygonSet = new PolygonSet(solidPoly);
	        P2T.Triangulate(polygonSet);
	        foreach (var triangle in polygonSet.Polygons.SelectMany(a => a.Triangles))
	        {
	            FaceIndices res;
	            try
	            {
	                res = new FaceIndices(map[triangle.Points[0].VertexCode], map[triangle.Points[1].VertexCode], map[triangle.Points[2].VertexCode]);
	            }
	            catch (Exception err)
	            {
	                throw new InvalidOperationException("Triangulation error", err);
	            }
	            yield return res;
	        }
	    }

	    private static Poly2Tri.Polygon GetP2TPoly(OptimizedChain chain, Dictionary<uint, int> map)
	    {
	        // Dictionary.Add throws if a code repeats. The caller's catch handles this too,
	        // because the call runs lazily inside its try.
	        return new Poly2Tri.Polygon(chain.Projection2D.Select((a, i) =>
	        {
                var res = new PolygonPoint(a.X, a.Y);
	            map.Add(res.VertexCode, chain.Indices[i]);
	            return res;
	        }));
	    }

		OptimizedChain RemoveUnnecessaryPoints(IList<int> indices, IList<Vector3> positions, Vector3 unitX, Vector3 unitY)
		{
		    var res = new OptimizedChain();
            var projections = indices.Select(i => new Vector2(Vector3.Dot(positions[i], unitX), Vector3.Dot(positions[i], unitY))).SelectValueAndIndex().ToList();


            // Picks the point with the smallest projected X, with ties broken by the smallest Y.
            // That extreme point cannot sit strictly inside a straight run, so the chain starts at
            // a real corner.
            var first = projections[0];
            foreach (var projection in projections)
            {
                if (projection.Value.X < first.Value.X)
                {
                    first = projection;
                    continue;
                }

                if (projection.Value.X == first.Value.X)
                {
                    if (projection.Value.Y < first.Value.Y)
                    {
                        first = projection;
                    }
                }
            }
            
            var edgeStart = first.Index;

            res.Indices.Add(indices[edgeStart]);

		    int edgeEnd = (edgeStart + 1) % indices.Count;

		    res.Indices.Add(indices[edgeEnd]);

            // inmediate is the direction of the last kept segment.
            var inmediate = positions[indices[edgeEnd]] - positions[indices[edgeStart]];
            int before = edgeEnd;

            edgeEnd = (edgeEnd + 1) % indices.Count;

		    for (; edgeEnd != edgeStart; edgeEnd = (edgeEnd + 1) % indices.Count)
		    {
		        var vector = positions[indices[edgeEnd]] - positions[indices[before]];
                // A turn keeps the point. A straight continuation slides the last kept point
                // forward instead. For example, the loop (0,0),(1,0),(2,0),(2,2),(0,2) becomes
                // (0,0),(2,0),(2,2),(0,2).
                if (Vector3.Cross(vector, inmediate).LengthSquared > 0.000001f)
                {
                    res.Indices.Add(indices[edgeEnd]);
                    inmediate = vector; 
                }
                else 
                {
                    res.Indices[res.Indices.Count - 1] = indices[edgeEnd]; // set last point
                }

                before = edgeEnd;
            }

            // remove last point if it's in line
            if (Vector3.Cross(positions[indices[edgeEnd]] - positions[indices[before]], inmediate).LengthSquared < 0.000001f)
            {
                // When the loop returns to the start, the closing segment is checked against the
                // last direction. If they are collinear, the last point lies on the run back to
                // the start and is removed.
                res.Indices.RemoveAt(res.Indices.Count - 1);
            }

            res.UnitX = unitX;
            res.UnitY = unitY;

            res.Projection2D = res.Indices.Select(a =>
                 new Vector2(Vector3.Dot(positions[a], unitX), Vector3.Dot(positions[a], unitY))
           ).ToList();

            // The winding is detected on the reduced, projected points.
            res.Direction = res.Projection2D.DetectDirection();
		    return res;
		}

		private IEnumerable<IList<int>> GetChains(List<Edge> edges)
		{
			var res = new List<IList<int>> ();
			// Edges are looked up by their start vertex so a walk can follow head to tail.
			var allEdges = edges.ToLookup(a => a.A);
			for (int i = 0; i < edges.Count; i++)
			{
				var edge = edges[i];
				if (edge.IsDeleted)
				{
					continue;
				}
				edge.IsDeleted = true;

				// Starting at edge A→B, the walk appends the end vertex and follows the single
				// live edge leaving it. For edges 1→2, 2→3 and 3→1, it yields [1, 2, 3] and stops
				// when an edge returns to 1.
				var list = new List<int>(4) { edge.A };

				var index = edge.B;
			    var end = false;
			    while (!end)
			    {
			        list.Add(index);

			        // Zero or several outgoing edges make the loop ambiguous. The method then
			        // returns no chains at all for the polygon, not just this one.
			        var array = allEdges[index].Where(a => !a.IsDeleted).ToList();
			        if (array.Count == 0)
			        {
			            return Enumerable.Empty<IList<int>>();
			        }
			        else if (array.Count != 1)
			        {
			            return Enumerable.Empty<IList<int>>();
			        }

			        var altEdge = array.First();
			        altEdge.IsDeleted = true;
			        if (altEdge.B == list[0])
			        {
			            end = true;
			        }
			        else
			        {
			            index = altEdge.B;
			        }
			    }
			    
			    res.Add(list);
			}

            return res;
        }
	}
}
