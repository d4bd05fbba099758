using System;
using Tekla.Structures.Geometry3d;

namespace BIMReview
{
    /// <summary>
    /// One hole of a bolt through a part: where the bolt axis enters and leaves the part's solid.
    /// </summary>
    internal class BoltHole
    {
        internal BoltHole(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        internal Point StartPoint { get; private set; }

        internal Point EndPoint { get; private set; }

        /// <summary>
        /// Set when another hole contains this one, so it is not drilled.
        /// </summary>
        internal bool Eliminated { get; set; }

        /// <summary>
        /// True when the other hole, of radius otherRadius, lies wholly inside this hole of radius
        /// radius: it is narrower and both its ends are within the radius difference of this
        /// hole's axis. Equal holes do not contain each other.
        /// </summary>
        internal bool Contains(BoltHole other, double radius, double otherRadius)
        {
            double clearance = radius - otherRadius;
            return clearance > 0 && DistanceToAxis(other.StartPoint) <= clearance && DistanceToAxis(other.EndPoint) <= clearance;
        }

        private double DistanceToAxis(Point point)
        {
            Vector axis = (EndPoint - StartPoint).ToVector();
            Vector offset = (point - StartPoint).ToVector();
            double along = axis.Dot(offset);
            return Math.Sqrt(Math.Max(0, offset.Dot(offset) - along * along / axis.Dot(axis)));
        }
    }
}
