// Stand-in for the review viewer library's units: length, area, volume and mass kept in millimetres and kilograms.
using System;

namespace AC.Shared.Utility
{
    #region Length Struct
    /// <summary>
    /// A length; the base unit is the millimetre.
    /// </summary>
    public struct Length
    {
        private Length(double millimeters)
        {
            Millimeters = millimeters;
        }

        public double Millimeters { get; private set; }

        public static explicit operator Length(double millimeters)
        {
            return new Length(millimeters);
        }

        /// <summary>
        /// Splits the length into feet, whole inches and a fraction of an inch in steps of 1/denominator (rounded to
        /// the nearest step), with the sign apart.
        /// </summary>
        public void GetFeetAndInches(out bool negative, out int feet, out int inches, out int numerator, int denominator)
        {
            negative = Millimeters < 0;
            long steps = (long)Math.Round(Math.Abs(Millimeters) / 25.4 * denominator);
            numerator = (int)(steps % denominator);
            inches = (int)(steps / denominator % 12);
            feet = (int)(steps / denominator / 12);
        }
    }
    #endregion

    #region Area Struct
    /// <summary>
    /// An area; the base unit is the square millimetre.
    /// </summary>
    public struct Area
    {
        private Area(double millimetersSquared)
        {
            MillimetersSquared = millimetersSquared;
        }

        public double MillimetersSquared { get; private set; }

        public static explicit operator Area(double millimetersSquared)
        {
            return new Area(millimetersSquared);
        }
    }
    #endregion

    #region Volume Struct
    /// <summary>
    /// A volume; the base unit is the cubic millimetre.
    /// </summary>
    public struct Volume
    {
        private Volume(double millimetersCubed)
        {
            MillimetersCubed = millimetersCubed;
        }

        public double MillimetersCubed { get; private set; }

        public static explicit operator Volume(double millimetersCubed)
        {
            return new Volume(millimetersCubed);
        }
    }
    #endregion

    #region Mass Struct
    /// <summary>
    /// A mass; the base unit is the kilogram.
    /// </summary>
    public struct Mass
    {
        private Mass(double kilograms)
        {
            Kilograms = kilograms;
        }

        public double Kilograms { get; private set; }

        public static explicit operator Mass(double kilograms)
        {
            return new Mass(kilograms);
        }
    }
    #endregion
}
