// Stand-in for the review viewer library's drilling: records holes on a solid instead of subtracting them.
using System;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;

namespace AC.Applications.StruWalker.Controls.Fabrication
{
    #region Drill Class
    /// <summary>
    /// Drilling of holes. This stand-in keeps the solid's faces as they are and records each hole on the solid
    /// (<see cref="BrepSolid.Holes"/>), so the file carries it.
    /// </summary>
    public static class Drill
    {
        #region Hole Class
        /// <summary>
        /// The cross-section of a hole at one end: shape, centre, axis, radius and, for a slot, the slot vector.
        /// </summary>
        public class Hole
        {
            public enum HoleShape
            {
                Round,
                Square
            }

            public Hole(HoleShape shape, Vector3 centre, Vector3 axis, double radius)
            {
                Shape = shape;
                Centre = centre;
                Axis = axis;
                Radius = radius;
            }

            public HoleShape Shape { get; set; }

            public Vector3 Centre { get; internal set; }

            public Vector3 Axis { get; internal set; }

            public double Radius { get; set; }

            /// <summary>
            /// The full slot length along the slot direction; zero for a plain hole.
            /// </summary>
            public Vector3 SlotVector { get; set; }
        }
        #endregion

        /// <summary>
        /// Records a hole running from <paramref name="startHole"/> to <paramref name="endHole"/> on the solid.
        /// </summary>
        public static void DrillHole(BrepSolid solid, Hole startHole, Hole endHole, bool throughAll)
        {
            solid.Holes.Add(Tuple.Create(startHole, endHole));
        }
    }
    #endregion
}
