// Stand-in for the review viewer library's sweeping: extrudes a planar face into a closed solid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AC.Shared.Geometry.SolidModel
{
    #region Sweep Class
    /// <summary>
    /// Sweeps planar faces bounded by line and arc (or full circle) edges.
    /// </summary>
    public static class Sweep
    {
        #region Segment Class
        /// <summary>
        /// One profile edge as swept: from Start to the next segment's start, along Arc (counter-clockwise about
        /// its normal) or straight when Arc is null.
        /// </summary>
        private sealed class Segment
        {
            public Vector3 Start;
            public Arc Arc;
        }
        #endregion

        /// <summary>
        /// Extrudes <paramref name="face"/> along <paramref name="vector"/> into a closed solid of one lump: a cap at
        /// each end and one side face per profile edge. The loop with the largest area is the outer boundary,
        /// the others are holes. Returns false for a zero vector or a vector lying in the face.
        /// </summary>
        public static bool SweepFace(Face face, Vector3 vector, out BrepSolid solid)
        {
            solid = null;
            Vector3 direction = vector.GetNormalizedCopy();
            List<List<Segment>> loops = face.LoopList.Select(GetSegments).ToList();
            List<double> areas = loops.Select(loop => GetAreaVector(loop) % direction).ToList();
            int outer = areas.Count > 0 ? areas.IndexOf(areas.OrderBy(Math.Abs).Last()) : -1;
            if (outer < 0 || Math.Abs(areas[outer]) < 1e-9 || vector.LengthSquared() < 1e-18)
            {
                return false;
            }

            List<Loop> bottomLoops = new List<Loop>();
            List<Loop> topLoops = new List<Loop>();
            List<Face> faces = new List<Face>();
            for (int i = 0; i < loops.Count; i++)
            {
                // Outer loops run counter-clockwise about the sweep direction, holes clockwise, so the material
                // is always on the left of each segment.
                List<Segment> loop = (areas[i] > 0) == (i == outer) ? loops[i] : Reverse(loops[i]);
                List<Vertex> lower = loop.Select(segment => new Vertex(segment.Start)).ToList();
                List<Vertex> upper = loop.Select(segment => new Vertex(segment.Start + vector)).ToList();
                List<Edge> risers = lower.Select((vertex, k) => new Edge(vertex, upper[k])).ToList();
                List<Edge> lowerEdges = new List<Edge>();
                List<Edge> upperEdges = new List<Edge>();
                for (int k = 0; k < loop.Count; k++)
                {
                    int next = (k + 1) % loop.Count;
                    Arc arc = loop[k].Arc;
                    lowerEdges.Add(new Edge(lower[k], lower[next], arc));
                    upperEdges.Add(new Edge(upper[k], upper[next],
                        arc == null ? null : new Arc(arc.Centre + vector, arc.Normal, arc.Radius)));
                    Loop side = new Loop();
                    side.AddCoedge(lowerEdges[k], Coedge.Direction.Forward);
                    side.AddCoedge(risers[next], Coedge.Direction.Forward);
                    side.AddCoedge(upperEdges[k], Coedge.Direction.Reverse);
                    side.AddCoedge(risers[k], Coedge.Direction.Reverse);
                    faces.Add(new Face(arc == null
                        ? (Surface)new Plane(loop[k].Start, ((loop[next].Start - loop[k].Start) * direction).GetNormalizedCopy())
                        : new Cylinder(arc.Centre, direction, arc.Radius), new[] { side }));
                }

                // The lower cap faces against the sweep, so its loops run backwards.
                Loop bottom = new Loop();
                for (int k = loop.Count - 1; k >= 0; k--)
                {
                    bottom.AddCoedge(lowerEdges[k], Coedge.Direction.Reverse);
                }
                Loop top = new Loop();
                upperEdges.ForEach(edge => top.AddCoedge(edge, Coedge.Direction.Forward));
                bottomLoops.Insert(i == outer ? 0 : bottomLoops.Count, bottom);
                topLoops.Insert(i == outer ? 0 : topLoops.Count, top);
            }

            // The caps lie in the profile plane, their normals on the side of the sweep and against it.
            Vector3 origin = loops[outer][0].Start;
            Vector3 normal = (Math.Sign(areas[outer]) * GetAreaVector(loops[outer])).GetNormalizedCopy();
            faces.Insert(0, new Face(new Plane(origin, -normal), bottomLoops.ToArray()));
            faces.Insert(1, new Face(new Plane(origin + vector, normal), topLoops.ToArray()));
            solid = new BrepSolid(new Lump(new Shell(faces.ToArray())));
            return true;
        }

        #region Helpers
        /// <summary>
        /// The edges of a loop in the loop's order, each arc turned so it runs counter-clockwise along the loop.
        /// </summary>
        private static List<Segment> GetSegments(Loop loop)
        {
            return loop.CoedgeList.Select(coedge =>
            {
                Arc arc = coedge.Edge.Curve as Arc;
                return new Segment
                {
                    Start = coedge.StartVertex.Position,
                    Arc = arc == null ? null : new Arc(arc.Centre,
                        coedge.Sense == Coedge.Direction.Forward ? arc.Normal : -arc.Normal, arc.Radius)
                };
            }).ToList();
        }

        private static List<Segment> Reverse(List<Segment> loop)
        {
            return loop.Select((segment, k) => new Segment
            {
                Start = loop[(k + 1) % loop.Count].Start,
                Arc = segment.Arc == null ? null : new Arc(segment.Arc.Centre, -segment.Arc.Normal, segment.Arc.Radius)
            }).Reverse().ToList();
        }

        /// <summary>
        /// The area vector of the loop (Newell), arcs taken as eight chords each.
        /// </summary>
        private static Vector3 GetAreaVector(List<Segment> loop)
        {
            List<Vector3> points = new List<Vector3>();
            for (int k = 0; k < loop.Count; k++)
            {
                Vector3 start = loop[k].Start;
                points.Add(start);
                Arc arc = loop[k].Arc;
                if (arc != null)
                {
                    Vector3 normal = arc.Normal.GetNormalizedCopy();
                    Vector3 u = start - arc.Centre;
                    Vector3 w = normal * u;
                    Vector3 end = loop[(k + 1) % loop.Count].Start - arc.Centre;
                    double angle = Math.Atan2(end % w, end % u);
                    angle = angle <= 1e-9 ? angle + 2 * Math.PI : angle;
                    for (int step = 1; step < 8; step++)
                    {
                        double t = angle * step / 8;
                        points.Add(arc.Centre + Math.Cos(t) * u + Math.Sin(t) * w);
                    }
                }
            }
            Vector3 area = Vector3.Zero;
            for (int k = 0; k < points.Count; k++)
            {
                area = area + points[k] * points[(k + 1) % points.Count];
            }
            return 0.5 * area;
        }
        #endregion
    }
    #endregion
}
