// Stand-in for the review viewer library's boundary-solid model: the solid, its transform and its XML form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls.Fabrication;

namespace AC.Shared.Geometry.SolidModel
{
    #region BrepSolid Class
    /// <summary>
    /// A boundary-represented solid: lumps of shells of faces, plus the holes drilled into it.
    /// </summary>
    public class BrepSolid
    {
        #region Construction
        public BrepSolid()
        {
            LumpList = new List<Lump>();
            Holes = new List<Tuple<Drill.Hole, Drill.Hole>>();
        }

        public BrepSolid(Lump lump)
            : this()
        {
            LumpList.Add(lump);
        }
        #endregion

        #region Properties
        public List<Lump> LumpList { get; private set; }

        /// <summary>
        /// The holes drilled into the solid, each as its start and end cross-section.
        /// </summary>
        public List<Tuple<Drill.Hole, Drill.Hole>> Holes { get; private set; }

        public IEnumerable<Face> FaceList
        {
            get { return LumpList.SelectMany(lump => lump.ShellList).SelectMany(shell => shell.FaceList); }
        }

        /// <summary>
        /// True when every edge is used by exactly two coedges of opposite direction.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return Coedges.GroupBy(coedge => coedge.Edge).All(uses => uses.Count() == 2
                    && uses.First().Sense != uses.Last().Sense);
            }
        }

        internal IEnumerable<Coedge> Coedges
        {
            get { return FaceList.SelectMany(face => face.LoopList).SelectMany(loop => loop.CoedgeList); }
        }

        internal IEnumerable<Edge> Edges
        {
            get { return Coedges.Select(coedge => coedge.Edge).Distinct(); }
        }

        internal IEnumerable<Vertex> Vertices
        {
            get { return Edges.SelectMany(edge => new[] { edge.StartVertex, edge.EndVertex }).Distinct(); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a face to the first shell of the first lump, made when there is none.
        /// </summary>
        public void AddFace(Face face)
        {
            if (LumpList.Count == 0)
            {
                LumpList.Add(new Lump(new Shell(new Face[0])));
            }
            LumpList[0].ShellList[0].FaceList.Add(face);
        }

        /// <summary>
        /// Moves the lumps and holes of <paramref name="other"/> into this solid, leaving it empty.
        /// </summary>
        public void MoveLumps(BrepSolid other)
        {
            LumpList.AddRange(other.LumpList);
            Holes.AddRange(other.Holes);
            other.LumpList.Clear();
            other.Holes.Clear();
        }

        public void CompactMemoryUsage()
        {
            LumpList.TrimExcess();
            foreach (Face face in FaceList)
            {
                face.LoopList.TrimExcess();
                face.LoopList.ForEach(loop => loop.CoedgeList.TrimExcess());
            }
        }

        /// <summary>
        /// Moves the solid from global coordinates into the local coordinates of <paramref name="cs"/>.
        /// </summary>
        public void TransformGlobalToLocal(CoordinateSystem cs)
        {
            Matrix4 toLocal;
            ((Matrix4)cs).GetInverseAffine(out toLocal);
            foreach (Vertex vertex in Vertices.ToList())
            {
                vertex.Position = toLocal * vertex.Position;
            }
            foreach (Curve curve in Edges.Select(edge => edge.Curve).Where(curve => curve != null).ToList())
            {
                curve.Transform(toLocal);
            }
            foreach (Surface surface in FaceList.Select(face => face.Surface).Distinct().ToList())
            {
                surface.Transform(toLocal);
            }
            foreach (Drill.Hole hole in Holes.SelectMany(hole => new[] { hole.Item1, hole.Item2 }))
            {
                hole.Centre = toLocal * hole.Centre;
                hole.Axis = toLocal.Matrix3 * hole.Axis;
                hole.SlotVector = toLocal.Matrix3 * hole.SlotVector;
            }
        }
        #endregion

        #region XML
        /// <summary>
        /// Writes the solid as <c>&lt;Solid&gt;</c>: Vertex elements (P), Edge elements (S, E vertex indices; an arc
        /// adds Centre, Normal, Radius), Lump/Shell/Face (Plane: Normal, Offset or Cylinder: Origin, Axis, Radius)
        /// /Loop/Coedge (Edge index, Reverse), and Hole elements holding a Start and an End (Shape, Centre, Axis,
        /// Radius, SlotVector). Vectors are "x y z", numbers invariant culture.
        /// </summary>
        internal XElement ToXml()
        {
            List<Vertex> vertices = Vertices.ToList();
            List<Edge> edges = Edges.ToList();
            return new XElement("Solid",
                vertices.Select(vertex => new XElement("Vertex", new XAttribute("P", vertex.Position))),
                edges.Select(edge => new XElement("Edge",
                    new XAttribute("S", vertices.IndexOf(edge.StartVertex)),
                    new XAttribute("E", vertices.IndexOf(edge.EndVertex)),
                    ArcAttributes(edge.Curve as Arc))),
                LumpList.Select(lump => new XElement("Lump", lump.ShellList.Select(shell => new XElement("Shell",
                    shell.FaceList.Select(face => new XElement("Face", SurfaceXml(face.Surface),
                        face.LoopList.Select(loop => new XElement("Loop", loop.CoedgeList.Select(coedge =>
                            new XElement("Coedge", new XAttribute("Edge", edges.IndexOf(coedge.Edge)),
                                new XAttribute("Reverse", coedge.Sense == Coedge.Direction.Reverse))))))))))),
                Holes.Select(hole => new XElement("Hole", HoleXml("Start", hole.Item1), HoleXml("End", hole.Item2))));
        }

        /// <summary>
        /// Reads a solid written by <see cref="ToXml"/>.
        /// </summary>
        internal static BrepSolid FromXml(XElement element)
        {
            List<Vertex> vertices = element.Elements("Vertex")
                .Select(vertex => new Vertex(Vector3.Parse((string)vertex.Attribute("P")))).ToList();
            List<Edge> edges = element.Elements("Edge").Select(edge => new Edge(vertices[(int)edge.Attribute("S")],
                vertices[(int)edge.Attribute("E")], edge.Attribute("Radius") == null ? null : new Arc(
                    Vector3.Parse((string)edge.Attribute("Centre")), Vector3.Parse((string)edge.Attribute("Normal")),
                    (double)edge.Attribute("Radius")))).ToList();
            BrepSolid result = new BrepSolid();
            foreach (XElement lump in element.Elements("Lump"))
            {
                List<Shell> shells = lump.Elements("Shell").Select(shell => new Shell(shell.Elements("Face")
                    .Select(face => new Face(SurfaceFromXml(face), face.Elements("Loop").Select(loop => new Loop(
                        loop.Elements("Coedge").Select(coedge => new Coedge(null, edges[(int)coedge.Attribute("Edge")],
                            (bool)coedge.Attribute("Reverse") ? Coedge.Direction.Reverse : Coedge.Direction.Forward))
                        .ToArray())).ToArray())).ToArray())).ToList();
                result.LumpList.Add(new Lump(shells[0]));
                result.LumpList.Last().ShellList.AddRange(shells.Skip(1));
            }
            result.Holes.AddRange(element.Elements("Hole").Select(hole => Tuple.Create(
                HoleFromXml(hole.Element("Start")), HoleFromXml(hole.Element("End")))));
            return result;
        }

        private static object[] ArcAttributes(Arc arc)
        {
            return arc == null ? null : new object[]
            {
                new XAttribute("Centre", arc.Centre), new XAttribute("Normal", arc.Normal),
                new XAttribute("Radius", arc.Radius)
            };
        }

        private static XElement SurfaceXml(Surface surface)
        {
            Plane plane = surface as Plane;
            Cylinder cylinder = surface as Cylinder;
            return plane != null
                ? new XElement("Plane", new XAttribute("Normal", plane.Normal), new XAttribute("Offset", plane.Offset))
                : new XElement("Cylinder", new XAttribute("Origin", cylinder.Origin),
                    new XAttribute("Axis", cylinder.Axis), new XAttribute("Radius", cylinder.Radius));
        }

        private static Surface SurfaceFromXml(XElement face)
        {
            XElement plane = face.Element("Plane");
            XElement cylinder = face.Element("Cylinder");
            return plane != null
                ? (Surface)new Plane(Vector3.Parse((string)plane.Attribute("Normal")), (double)plane.Attribute("Offset"))
                : new Cylinder(Vector3.Parse((string)cylinder.Attribute("Origin")),
                    Vector3.Parse((string)cylinder.Attribute("Axis")), (double)cylinder.Attribute("Radius"));
        }

        private static XElement HoleXml(string name, Drill.Hole hole)
        {
            return new XElement(name, new XAttribute("Shape", hole.Shape), new XAttribute("Centre", hole.Centre),
                new XAttribute("Axis", hole.Axis), new XAttribute("Radius", hole.Radius),
                new XAttribute("SlotVector", hole.SlotVector));
        }

        private static Drill.Hole HoleFromXml(XElement element)
        {
            return new Drill.Hole((Drill.Hole.HoleShape)Enum.Parse(typeof(Drill.Hole.HoleShape),
                (string)element.Attribute("Shape")), Vector3.Parse((string)element.Attribute("Centre")),
                Vector3.Parse((string)element.Attribute("Axis")), (double)element.Attribute("Radius"))
            {
                SlotVector = Vector3.Parse((string)element.Attribute("SlotVector"))
            };
        }
        #endregion
    }
    #endregion
}
