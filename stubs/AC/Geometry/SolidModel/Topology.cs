// Stand-in for the review viewer library's boundary-solid model: vertices, edges, coedges, loops, faces, shells, lumps.
using System.Collections.Generic;

namespace AC.Shared.Geometry.SolidModel
{
    #region Vertex Class
    /// <summary>
    /// A corner point of the solid, shared by the edges that meet there.
    /// </summary>
    public class Vertex
    {
        public Vertex(Vector3 position)
        {
            Position = position;
        }

        /// <summary>
        /// As <see cref="Vertex(Vector3)"/>; the tag the caller passes is not kept.
        /// </summary>
        public Vertex(Vector3 position, int tag)
            : this(position)
        {
        }

        public Vector3 Position { get; internal set; }
    }
    #endregion

    #region Edge Class
    /// <summary>
    /// A boundary curve between two vertices: a straight line when <see cref="Curve"/> is null, otherwise the
    /// arc running from the start to the end vertex counter-clockwise about the arc normal (a full circle when
    /// both vertices are one).
    /// </summary>
    public class Edge
    {
        public Edge(Vertex startVertex, Vertex endVertex)
            : this(startVertex, endVertex, null)
        {
        }

        public Edge(Vertex startVertex, Vertex endVertex, Curve curve)
        {
            StartVertex = startVertex;
            EndVertex = endVertex;
            Curve = curve;
        }

        public Vertex StartVertex { get; internal set; }

        public Vertex EndVertex { get; internal set; }

        public Curve Curve { get; private set; }
    }
    #endregion

    #region Coedge Class
    /// <summary>
    /// The use of an edge by a loop, forward or reverse.
    /// </summary>
    public class Coedge
    {
        public enum Direction
        {
            Forward,
            Reverse
        }

        public Coedge(Loop loop, Edge edge, Direction direction)
        {
            Loop = loop;
            Edge = edge;
            Sense = direction;
        }

        public Loop Loop { get; internal set; }

        public Edge Edge { get; internal set; }

        public Direction Sense { get; internal set; }

        public Vertex StartVertex
        {
            get { return Sense == Direction.Forward ? Edge.StartVertex : Edge.EndVertex; }
        }

        public Vertex EndVertex
        {
            get { return Sense == Direction.Forward ? Edge.EndVertex : Edge.StartVertex; }
        }
    }
    #endregion

    #region Loop Class
    /// <summary>
    /// A closed chain of coedges bounding a face; the first loop of a face is its outer boundary.
    /// </summary>
    public class Loop
    {
        public Loop()
        {
            CoedgeList = new List<Coedge>();
        }

        public Loop(Coedge[] coedges)
            : this()
        {
            foreach (Coedge coedge in coedges)
            {
                AddCoedge(coedge);
            }
        }

        public List<Coedge> CoedgeList { get; private set; }

        public void AddCoedge(Coedge coedge)
        {
            coedge.Loop = this;
            CoedgeList.Add(coedge);
        }

        public void AddCoedge(Edge edge, Coedge.Direction direction)
        {
            AddCoedge(new Coedge(this, edge, direction));
        }
    }
    #endregion

    #region Face Class
    /// <summary>
    /// A bounded piece of a surface; its loops run counter-clockwise seen from outside the solid.
    /// </summary>
    public class Face
    {
        public Face(Surface surface)
        {
            Surface = surface;
            LoopList = new List<Loop>();
        }

        public Face(Surface surface, Loop[] loops)
            : this(surface)
        {
            LoopList.AddRange(loops);
        }

        public Surface Surface { get; private set; }

        public List<Loop> LoopList { get; private set; }

        public Loop AddLoop()
        {
            Loop loop = new Loop();
            LoopList.Add(loop);
            return loop;
        }
    }
    #endregion

    #region Shell Class
    /// <summary>
    /// A connected set of faces.
    /// </summary>
    public class Shell
    {
        public Shell(Face[] faces)
        {
            FaceList = new List<Face>(faces);
        }

        public List<Face> FaceList { get; private set; }
    }
    #endregion

    #region Lump Class
    /// <summary>
    /// One solid piece, bounded by its shells.
    /// </summary>
    public class Lump
    {
        public Lump(Shell shell)
        {
            ShellList = new List<Shell> { shell };
        }

        public List<Shell> ShellList { get; private set; }
    }
    #endregion
}
