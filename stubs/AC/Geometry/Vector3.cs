// Stand-in for the review viewer library's geometry: a 3D vector/point with the operators the exporter uses.
using System;
using System.Globalization;

namespace AC.Shared.Geometry
{
    #region Vector3 Struct
    /// <summary>
    /// A point or direction in 3D. <c>a * b</c> is the cross product and <c>a % b</c> the dot product.
    /// </summary>
    public struct Vector3
    {
        #region Constants
        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public static readonly Vector3 XAxis = new Vector3(1, 0, 0);
        public static readonly Vector3 YAxis = new Vector3(0, 1, 0);
        public static readonly Vector3 ZAxis = new Vector3(0, 0, 1);
        #endregion

        #region Construction
        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        #endregion

        #region Properties
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
        #endregion

        #region Operators
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.X, -a.Y, -a.Z);
        }

        public static Vector3 operator *(double s, Vector3 a)
        {
            return new Vector3(s * a.X, s * a.Y, s * a.Z);
        }

        public static Vector3 operator *(Vector3 a, double s)
        {
            return s * a;
        }

        /// <summary>
        /// Cross product.
        /// </summary>
        public static Vector3 operator *(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator %(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
        #endregion

        #region Methods
        public double LengthSquared()
        {
            return this % this;
        }

        public double Length()
        {
            return Math.Sqrt(LengthSquared());
        }

        /// <summary>
        /// The unit vector of the same direction; the zero vector stays zero.
        /// </summary>
        public Vector3 GetNormalizedCopy()
        {
            double length = Length();
            return length > 0 ? (1 / length) * this : this;
        }

        /// <summary>
        /// "x y z" in invariant culture, the form <see cref="Parse"/> reads.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", X, Y, Z);
        }

        internal static Vector3 Parse(string text)
        {
            double[] values = Array.ConvertAll(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
                value => double.Parse(value, CultureInfo.InvariantCulture));
            return new Vector3(values[0], values[1], values[2]);
        }
        #endregion
    }
    #endregion
}
