// Stand-in for the host's Open API (Tekla.Structures.Model.Solid and Tekla.Structures.Solid): a part's solid as planar faces, and segment intersection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// A solid bounded by planar faces, in the work plane current when it was made.
    /// </summary>
    public class Solid
    {
        #region Fields

        private readonly List<Face> mFaces;

        #endregion

        public enum SolidCreationTypeEnum
        {
            RAW,
            FITTED,
            NORMAL,
            HIGH_ACCURACY,
            PLANECUTTED
        }

        #region Methods

        internal Solid(List<List<List<Point>>> faces)
        {
            mFaces = faces.Select(loops => new Face(loops)).ToList();
        }

        public FaceEnumerator GetFaceEnumerator()
        {
            return new FaceEnumerator(mFaces);
        }

        /// <summary>
        /// The points where the segment crosses the faces, ordered from its first point; a point
        /// on an edge shared by two faces counts once.
        /// </summary>
        public ArrayList Intersect(LineSegment segment)
        {
            Vector direction = new Vector(segment.Point2 - segment.Point1);
            List<Tuple<double, Point>> hits = new List<Tuple<double, Point>>();
            foreach (Face face in mFaces)
            {
                double along = face.Normal.Dot(direction);
                if (Math.Abs(along) < Distance.Epsilon)
                {
                    continue;
                }
                double t = face.Normal.Dot(new Vector(face.Loops[0][0] - segment.Point1)) / along;
                Point hit = segment.Point1 + t * direction;
                if (t > -Distance.Epsilon && t < 1 + Distance.Epsilon && face.Contains(hit)
                    && !hits.Any(h => Distance.PointToPoint(h.Item2, hit) < Distance.Epsilon))
                {
                    hits.Add(Tuple.Create(t, hit));
                }
            }
            return new ArrayList(hits.OrderBy(h => h.Item1).Select(h => h.Item2).ToList());
        }

        public ArrayList Intersect(Point point1, Point point2)
        {
            return Intersect(new LineSegment(point1, point2));
        }

        #endregion
    }
}

namespace Tekla.Structures.Solid
{
    /// <summary>
    /// A planar face: its outline loop and hole loops.
    /// </summary>
    public class Face
    {
        internal List<List<Point>> Loops { get; }

        /// <summary>
        /// The unit outward normal (from the outline's winding).
        /// </summary>
        public Vector Normal { get; }

        internal Face(List<List<Point>> loops)
        {
            Loops = loops;
            Vector normal = new Vector();
            List<Point> outline = loops[0];
            for (int i = 0; i < outline.Count; i++)
            {
                Point a = outline[i];
                Point b = outline[(i + 1) % outline.Count];
                normal = new Vector(normal + new Vector((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y)));
            }
            Normal = normal.GetNormal();
        }

        public LoopEnumerator GetLoopEnumerator()
        {
            return new LoopEnumerator(Loops.Select(l => new Loop(l)));
        }

        /// <summary>
        /// True when a point of the face's plane lies inside the outline and outside the holes
        /// (even-odd rule in the plane the normal is most nearly perpendicular to).
        /// </summary>
        internal bool Contains(Point point)
        {
            double[] n = { Math.Abs(Normal.X), Math.Abs(Normal.Y), Math.Abs(Normal.Z) };
            int drop = Array.IndexOf(n, n.Max());
            Func<Point, double> u = p => drop == 0 ? p.Y : p.X;
            Func<Point, double> v = p => drop == 2 ? p.Y : p.Z;
            bool inside = false;
            foreach (List<Point> loop in Loops)
            {
                for (int i = 0, j = loop.Count - 1; i < loop.Count; j = i++)
                {
                    if ((v(loop[i]) > v(point)) != (v(loop[j]) > v(point))
                        && u(point) < u(loop[j]) + (u(loop[i]) - u(loop[j])) * (v(point) - v(loop[j])) / (v(loop[i]) - v(loop[j])))
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }
    }

    public class Loop
    {
        private readonly List<Point> mVertices;

        internal Loop(List<Point> vertices)
        {
            mVertices = vertices;
        }

        public VertexEnumerator GetVertexEnumerator()
        {
            return new VertexEnumerator(mVertices);
        }
    }

    public class FaceEnumerator : ItemEnumerator<Face>
    {
        internal FaceEnumerator(IEnumerable<Face> faces) : base(faces)
        {
        }
    }

    public class LoopEnumerator : ItemEnumerator<Loop>
    {
        internal LoopEnumerator(IEnumerable<Loop> loops) : base(loops)
        {
        }
    }

    public class VertexEnumerator : ItemEnumerator<Point>
    {
        internal VertexEnumerator(IEnumerable<Point> vertices) : base(vertices)
        {
        }
    }
}
