// Stand-in for the review viewer library's boundary-solid model: edge curves and face surfaces.
namespace AC.Shared.Geometry.SolidModel
{
    #region Curve Classes
    /// <summary>
    /// The shape of a curved edge.
    /// </summary>
    public abstract class Curve
    {
        internal abstract void Transform(Matrix4 matrix);
    }

    /// <summary>
    /// A circular arc about <see cref="Centre"/> in the plane normal to <see cref="Normal"/>.
    /// </summary>
    public class Arc : Curve
    {
        public Arc(Vector3 centre, Vector3 normal, double radius)
        {
            Centre = centre;
            Normal = normal;
            Radius = radius;
        }

        public Vector3 Centre { get; private set; }

        public Vector3 Normal { get; private set; }

        public double Radius { get; private set; }

        internal override void Transform(Matrix4 matrix)
        {
            Centre = matrix * Centre;
            Normal = matrix.Matrix3 * Normal;
        }
    }
    #endregion

    #region Surface Classes
    /// <summary>
    /// The surface a face lies on.
    /// </summary>
    public abstract class Surface
    {
        internal abstract void Transform(Matrix4 matrix);
    }

    /// <summary>
    /// The plane of the points p with Normal % p == Offset.
    /// </summary>
    public class Plane : Surface
    {
        public Plane(Vector3 normal, double offset)
        {
            Normal = normal;
            Offset = offset;
        }

        public Plane(Vector3 origin, Vector3 normal)
            : this(normal, normal % origin)
        {
        }

        public Vector3 Normal { get; private set; }

        public double Offset { get; private set; }

        /// <summary>
        /// Moves the plane by a rigid transform.
        /// </summary>
        internal override void Transform(Matrix4 matrix)
        {
            Vector3 origin = matrix * ((Offset / Normal.LengthSquared()) * Normal);
            Normal = matrix.Matrix3 * Normal;
            Offset = Normal % origin;
        }
    }

    /// <summary>
    /// The side of a swept circle: the points at <see cref="Radius"/> from the line through Origin along Axis.
    /// </summary>
    public class Cylinder : Surface
    {
        public Cylinder(Vector3 origin, Vector3 axis, double radius)
        {
            Origin = origin;
            Axis = axis;
            Radius = radius;
        }

        public Vector3 Origin { get; private set; }

        public Vector3 Axis { get; private set; }

        public double Radius { get; private set; }

        internal override void Transform(Matrix4 matrix)
        {
            Origin = matrix * Origin;
            Axis = matrix.Matrix3 * Axis;
        }
    }
    #endregion
}
