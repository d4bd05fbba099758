// Stand-in for the review viewer library's geometry: a coordinate system (origin and three axes).
namespace AC.Shared.Geometry
{
    #region CoordinateSystem Class
    /// <summary>
    /// An origin with X, Y and Z axes; as a <see cref="Matrix4"/> it maps local points to global ones.
    /// </summary>
    public class CoordinateSystem
    {
        public CoordinateSystem(Vector3 axisX, Vector3 axisY, Vector3 axisZ, Vector3 origin)
        {
            AxisX = axisX;
            AxisY = axisY;
            AxisZ = axisZ;
            Origin = origin;
        }

        public CoordinateSystem(CoordinateSystem other)
            : this(other.AxisX, other.AxisY, other.AxisZ, other.Origin)
        {
        }

        public Vector3 AxisX { get; set; }

        public Vector3 AxisY { get; set; }

        public Vector3 AxisZ { get; set; }

        public Vector3 Origin { get; set; }
    }
    #endregion
}
