using System;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;

namespace BIMReview
{
    /// <summary>
    /// Builds the closed solids of bolt items in a bolt's coordinate system: the origin lies on the
    /// bolt axis and Z runs along it towards the head. Washers, heads and nuts stand on the origin
    /// and grow along +Z; shafts and countersunk bolts hang from it along -Z. Each method returns
    /// null when a size is zero.
    /// </summary>
    internal class BoltLogic
    {
        #region Fields

        /// <summary>
        /// Number of sides of the faceted cone of a countersunk head.
        /// </summary>
        private const int mConeSides = 16;

        #endregion

        #region Methods

        /// <summary>
        /// A ring of the given thickness and inner and outer diameters.
        /// </summary>
        internal BrepSolid CreateWasher(CoordinateSystem cs, double thickness, double innerDiameter, double outerDiameter)
        {
            Face face = new Face(new Plane(cs.Origin, cs.AxisZ));
            AddCircle(face, cs, 0.5 * outerDiameter);
            AddCircle(face, cs, 0.5 * innerDiameter);
            return Extrude(face, thickness * cs.AxisZ);
        }

        /// <summary>
        /// A cylinder of the bolt diameter reaching length below the origin.
        /// </summary>
        internal BrepSolid CreateBoltShaft(CoordinateSystem cs, double diameter, double length)
        {
            Face face = new Face(new Plane(cs.Origin, cs.AxisZ));
            AddCircle(face, cs, 0.5 * diameter);
            return Extrude(face, -length * cs.AxisZ);
        }

        /// <summary>
        /// A hexagonal prism (a nut or a hexagon head) of the given width across flats and
        /// thickness, with two corners on the X axis.
        /// </summary>
        internal BrepSolid CreateHexNut(CoordinateSystem cs, double width, double thickness)
        {
            Face face = new Face(new Plane(cs.Origin, cs.AxisZ));
            Loop loop = face.AddLoop();
            Vertex[] corners = Array.ConvertAll(Ring(cs, width / Math.Sqrt(3), 0, 6), corner => new Vertex(corner));
            for (int i = 0; i < 6; i++)
            {
                loop.AddCoedge(new Edge(corners[i], corners[(i + 1) % 6]), Coedge.Direction.Forward);
            }
            return Extrude(face, thickness * cs.AxisZ);
        }

        /// <summary>
        /// A cup head as a short cylinder of the given height and diameter.
        /// </summary>
        internal BrepSolid CreateCupHead(CoordinateSystem cs, double thickness, double diameter)
        {
            Face face = new Face(new Plane(cs.Origin, cs.AxisZ));
            AddCircle(face, cs, 0.5 * diameter);
            return Extrude(face, thickness * cs.AxisZ);
        }

        /// <summary>
        /// A countersunk bolt whose head top lies at the origin: a 90 degree cone narrowing from
        /// the head diameter to the bolt diameter, then the shaft down to length below the origin.
        /// </summary>
        internal BrepSolid CreateCSKBolt(CoordinateSystem cs, double diameter, double headDiameter, double length)
        {
            double headHeight = 0.5 * (headDiameter - diameter);
            BrepSolid result = new BrepSolid();
            if (headHeight > 0)
            {
                Vector3[] top = Ring(cs, 0.5 * headDiameter, 0, mConeSides);
                Vector3[] bottom = Ring(cs, 0.5 * diameter, -headHeight, mConeSides);
                AddFace(result, top);
                Array.Reverse(bottom);
                AddFace(result, bottom);
                Array.Reverse(bottom);
                for (int i = 0; i < mConeSides; i++)
                {
                    int next = (i + 1) % mConeSides;
                    AddFace(result, new[] { bottom[i], bottom[next], top[next], top[i] });
                }
                FacetedSolid.StitchSolid(result);
            }

            CoordinateSystem shaftCS = new CoordinateSystem(cs);
            shaftCS.Origin = cs.Origin - headHeight * cs.AxisZ;
            BrepSolid shaft = CreateBoltShaft(shaftCS, diameter, length - headHeight);
            if (shaft != null)
            {
                result.MoveLumps(shaft);
            }
            return result;
        }

        /// <summary>
        /// Points evenly spaced counter-clockwise about Z on a circle of the given radius, at
        /// height z, the first on the X axis.
        /// </summary>
        private static Vector3[] Ring(CoordinateSystem cs, double radius, double z, int count)
        {
            Vector3[] points = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                double angle = 2 * Math.PI * i / count;
                points[i] = cs.Origin + radius * Math.Cos(angle) * cs.AxisX + radius * Math.Sin(angle) * cs.AxisY + z * cs.AxisZ;
            }
            return points;
        }

        /// <summary>
        /// Adds a planar face bounded by the points, given counter-clockwise seen from outside.
        /// </summary>
        private static void AddFace(BrepSolid solid, Vector3[] points)
        {
            Face face = new Face(new Plane(points[0], ((points[1] - points[0]) * (points[2] - points[0])).GetNormalizedCopy()));
            Loop loop = face.AddLoop();
            for (int i = 0; i < points.Length; i++)
            {
                loop.AddCoedge(new Edge(new Vertex(points[i]), new Vertex(points[(i + 1) % points.Length])), Coedge.Direction.Forward);
            }
            solid.AddFace(face);
        }

        /// <summary>
        /// Adds a full circle about the origin as a loop of the face.
        /// </summary>
        private static void AddCircle(Face face, CoordinateSystem cs, double radius)
        {
            Vertex vertex = new Vertex(cs.Origin + radius * cs.AxisX);
            face.AddLoop().AddCoedge(new Edge(vertex, vertex, new Arc(cs.Origin, -cs.AxisZ, radius)), Coedge.Direction.Reverse);
        }

        /// <summary>
        /// Sweeps the face along the vector; null when the sweep fails, e.g. for a zero size.
        /// </summary>
        private static BrepSolid Extrude(Face face, Vector3 vector)
        {
            BrepSolid solid;
            return Sweep.SweepFace(face, vector, out solid) ? solid : null;
        }

        #endregion
    }
}
