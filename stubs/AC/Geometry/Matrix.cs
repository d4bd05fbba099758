// Stand-in for the review viewer library's geometry: 3x3 rotation and 4x4 affine matrices.
using System;
using System.Globalization;
using System.Linq;

namespace AC.Shared.Geometry
{
    #region Matrix3 Struct
    /// <summary>
    /// A 3x3 matrix (row-major) that turns directions.
    /// </summary>
    public struct Matrix3
    {
        private readonly double[] mValues;

        internal Matrix3(double[] values)
        {
            mValues = values;
        }

        public static Vector3 operator *(Matrix3 m, Vector3 v)
        {
            double[] a = m.mValues;
            return new Vector3(a[0] * v.X + a[1] * v.Y + a[2] * v.Z,
                a[3] * v.X + a[4] * v.Y + a[5] * v.Z,
                a[6] * v.X + a[7] * v.Y + a[8] * v.Z);
        }
    }
    #endregion

    #region Matrix4 Struct
    /// <summary>
    /// A 4x4 matrix (row-major, translation in the last column) that maps points as an affine transform.
    /// </summary>
    public struct Matrix4
    {
        private readonly double[] mValues;

        private Matrix4(double[] values)
        {
            mValues = values;
        }

        #region Properties
        public static Matrix4 Identity
        {
            get { return new Matrix4(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
        }

        /// <summary>
        /// The rotation and scale part, without the translation.
        /// </summary>
        public Matrix3 Matrix3
        {
            get
            {
                double[] a = mValues;
                return new Matrix3(new[] { a[0], a[1], a[2], a[4], a[5], a[6], a[8], a[9], a[10] });
            }
        }
        #endregion

        #region Operators
        /// <summary>
        /// Maps a point: rotation, then translation.
        /// </summary>
        public static Vector3 operator *(Matrix4 m, Vector3 p)
        {
            return m.Matrix3 * p + new Vector3(m.mValues[3], m.mValues[7], m.mValues[11]);
        }

        /// <summary>
        /// The matrix that maps local coordinates of the system to global ones (columns are the axes, then the origin).
        /// </summary>
        public static implicit operator Matrix4(CoordinateSystem cs)
        {
            return new Matrix4(new[]
            {
                cs.AxisX.X, cs.AxisY.X, cs.AxisZ.X, cs.Origin.X,
                cs.AxisX.Y, cs.AxisY.Y, cs.AxisZ.Y, cs.Origin.Y,
                cs.AxisX.Z, cs.AxisY.Z, cs.AxisZ.Z, cs.Origin.Z,
                0, 0, 0, 1
            });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Inverts the matrix as an affine transform (3x3 part inverted, translation moved back).
        /// </summary>
        public void GetInverseAffine(out Matrix4 inverse)
        {
            double[] a = mValues;
            double c0 = a[5] * a[10] - a[6] * a[9];
            double c1 = a[6] * a[8] - a[4] * a[10];
            double c2 = a[4] * a[9] - a[5] * a[8];
            double d = 1 / (a[0] * c0 + a[1] * c1 + a[2] * c2);
            double[] r =
            {
                c0 * d, (a[2] * a[9] - a[1] * a[10]) * d, (a[1] * a[6] - a[2] * a[5]) * d, 0,
                c1 * d, (a[0] * a[10] - a[2] * a[8]) * d, (a[2] * a[4] - a[0] * a[6]) * d, 0,
                c2 * d, (a[1] * a[8] - a[0] * a[9]) * d, (a[0] * a[5] - a[1] * a[4]) * d, 0,
                0, 0, 0, 1
            };
            Vector3 t = new Matrix3(new[] { r[0], r[1], r[2], r[4], r[5], r[6], r[8], r[9], r[10] })
                * new Vector3(a[3], a[7], a[11]);
            r[3] = -t.X;
            r[7] = -t.Y;
            r[11] = -t.Z;
            inverse = new Matrix4(r);
        }

        /// <summary>
        /// The 16 values row by row, invariant culture, separated by spaces.
        /// </summary>
        internal static string ToText(Matrix4 matrix)
        {
            return string.Join(" ", matrix.mValues.Select(value => value.ToString("R", CultureInfo.InvariantCulture)));
        }

        internal static Matrix4 Parse(string text)
        {
            return new Matrix4(Array.ConvertAll(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
                value => double.Parse(value, CultureInfo.InvariantCulture)));
        }
        #endregion
    }
    #endregion
}
