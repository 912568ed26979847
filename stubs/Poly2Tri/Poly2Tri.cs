// Small working replacement of the Poly2Tri triangulation library, which is not served: only the
// members the content pipeline calls. It triangulates a polygon with holes by ear clipping (holes
// are first bridged into the outline); the triangles reuse the input point objects and are wound
// counter-clockwise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Poly2Tri
{
    public class PolygonPoint
    {
        private static int _lastVertexCode;

        public PolygonPoint(double x, double y)
        {
            X = x;
            Y = y;
            VertexCode = (uint)Interlocked.Increment(ref _lastVertexCode);
        }

        public double X { get; }

        public double Y { get; }

        /// <summary>
        /// Unique for every point created.
        /// </summary>
        public uint VertexCode { get; }
    }

    public class Triangle
    {
        public Triangle(PolygonPoint a, PolygonPoint b, PolygonPoint c)
        {
            Points = new[] { a, b, c };
        }

        public IList<PolygonPoint> Points { get; }
    }

    public class Polygon
    {
        private readonly List<Polygon> _holes = new List<Polygon>();

        public Polygon(IEnumerable<PolygonPoint> points)
        {
            Points = points.ToList();
        }

        public IList<PolygonPoint> Points { get; }

        public IList<Polygon> Holes => _holes;

        /// <summary>
        /// Filled by P2T.Triangulate.
        /// </summary>
        public IList<Triangle> Triangles { get; } = new List<Triangle>();

        public void AddHole(Polygon hole)
        {
            _holes.Add(hole);
        }
    }

    public class PolygonSet
    {
        public PolygonSet(Polygon polygon)
        {
            Polygons.Add(polygon);
        }

        public IList<Polygon> Polygons { get; } = new List<Polygon>();
    }

    public static class P2T
    {
        /// <summary>
        /// Replaces each polygon's Triangles; throws InvalidOperationException when a polygon
        /// cannot be clipped (self-intersecting or degenerate outline).
        /// </summary>
        public static void Triangulate(PolygonSet polygonSet)
        {
            foreach (var polygon in polygonSet.Polygons)
            {
                polygon.Triangles.Clear();
                var outline = Oriented(polygon.Points, true);
                foreach (var hole in polygon.Holes.OrderByDescending(a => a.Points.Max(p => p.X)))
                {
                    outline = Bridge(outline, Oriented(hole.Points, false));
                }

                // Ear clipping gives a valid triangulation but not a Delaunay one. Long thin
                // triangles can appear where Poly2Tri's constrained Delaunay sweep would give
                // better-shaped ones, and the diagonals chosen may differ from the library's for
                // the same outline.
                foreach (var triangle in ClipEars(outline))
                {
                    polygon.Triangles.Add(triangle);
                }
            }
        }

        private static double Cross(PolygonPoint a, PolygonPoint b, PolygonPoint c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        private static List<PolygonPoint> Oriented(IList<PolygonPoint> points, bool counterClockwise)
        {
            var area = 0.0;
            for (var i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                area += a.X * b.Y - b.X * a.Y;
            }

            var result = points.ToList();
            if ((area > 0) != counterClockwise)
            {
                result.Reverse();
            }

            return result;
        }

        /// <summary>
        /// Joins a clockwise hole into the counter-clockwise outline by a two-way cut from the
        /// hole's rightmost point to an outline point it can see.
        /// </summary>
        private static List<PolygonPoint> Bridge(List<PolygonPoint> outline, List<PolygonPoint> hole)
        {
            var holeStart = 0;
            for (var i = 1; i < hole.Count; i++)
            {
                if (hole[i].X > hole[holeStart].X)
                {
                    holeStart = i;
                }
            }

            var m = hole[holeStart];
            // Nearest crossing of the ray from m to the right with an outline edge.
            var bestX = double.MaxValue;
            var visible = -1;
            for (var i = 0; i < outline.Count; i++)
            {
                var a = outline[i];
                var b = outline[(i + 1) % outline.Count];
                if ((a.Y > m.Y) == (b.Y > m.Y) || a.Y == b.Y)
                {
                    continue;
                }

                var x = a.X + (m.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
                if (x >= m.X && x < bestX)
                {
                    bestX = x;
                    visible = a.X > b.X ? i : (i + 1) % outline.Count;
                }
            }

            if (visible < 0)
            {
                throw new InvalidOperationException("Hole lies outside the polygon");
            }

            // An outline corner inside the triangle (m, crossing, candidate) would block the cut;
            // the one closest in angle to the ray is visible instead.
            var p = outline[visible];
            var crossing = new PolygonPoint(bestX, m.Y);
            var bestAngle = double.MaxValue;
            for (var i = 0; i < outline.Count; i++)
            {
                var r = outline[i];
                if (r == p || r.X < m.X || !IsInside(r, m, crossing, p) && !IsInside(r, m, p, crossing))
                {
                    continue;
                }

                var angle = Math.Abs(Math.Atan2(r.Y - m.Y, r.X - m.X));
                if (angle < bestAngle)
                {
                    bestAngle = angle;
                    visible = i;
                }
            }

            var result = outline.Take(visible + 1).ToList();
            for (var i = 0; i <= hole.Count; i++)
            {
                result.Add(hole[(holeStart + i) % hole.Count]);
            }

            result.AddRange(outline.Skip(visible));
            return result;
        }

        private static bool IsInside(PolygonPoint p, PolygonPoint a, PolygonPoint b, PolygonPoint c)
        {
            return Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0;
        }

        private static IEnumerable<Triangle> ClipEars(List<PolygonPoint> points)
        {
            var result = new List<Triangle>();
            var remaining = points.ToList();
            while (remaining.Count > 3)
            {
                var clipped = false;
                for (var i = 0; i < remaining.Count; i++)
                {
                    var a = remaining[(i + remaining.Count - 1) % remaining.Count];
                    var b = remaining[i];
                    var c = remaining[(i + 1) % remaining.Count];
                    if (Cross(a, b, c) <= 0 || remaining.Any(p => !SameSpot(p, a) && !SameSpot(p, b) && !SameSpot(p, c) && IsInside(p, a, b, c)))
                    {
                        continue;
                    }

                    result.Add(new Triangle(a, b, c));
                    remaining.RemoveAt(i);
                    clipped = true;
                    break;
                }

                if (!clipped)
                {
                    throw new InvalidOperationException("No ear left to clip");
                }
            }

            if (remaining.Count == 3 && Cross(remaining[0], remaining[1], remaining[2]) > 0)
            {
                result.Add(new Triangle(remaining[0], remaining[1], remaining[2]));
            }

            return result;
        }

        private static bool SameSpot(PolygonPoint p, PolygonPoint q)
        {
            return p == q || p.X == q.X && p.Y == q.Y;
        }
    }
}
