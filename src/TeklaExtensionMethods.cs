using Tekla.Structures.Geometry3d;

namespace BIMReview
{
    /// <summary>
    /// Extension methods on the host's geometry types.
    /// </summary>
    internal static class TeklaExtensions
    {
        /// <summary>
        /// The unit Z axis of a coordinate system: the normalised product of its X and Y axes.
        /// </summary>
        internal static Vector AxisZ(this CoordinateSystem coordinateSystem)
        {
            return coordinateSystem.AxisX.Cross(coordinateSystem.AxisY).GetNormal();
        }

        /// <summary>
        /// The position vector of a point.
        /// </summary>
        internal static Vector ToVector(this Point point)
        {
            return new Vector(point.X, point.Y, point.Z);
        }
    }
}
