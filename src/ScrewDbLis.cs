using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BIMReview
{
    /// <summary>
    /// The host's screw catalogue as exported to screwdb.lis: one item a line, "BOLT type diameter
    /// headType headWidth headThickness headAcross", "WASHER type diameter thickness inner outer" or
    /// "NUT type diameter thickness width across"; blank lines and lines starting with '#' are
    /// skipped.
    /// </summary>
    internal class ScrewDbLis
    {
        #region Fields

        /// <summary>
        /// The fields after the diameter, keyed by kind, type and diameter.
        /// </summary>
        private Dictionary<string, string[]> mItems = new Dictionary<string, string[]>();

        #endregion

        #region Constructors

        /// <summary>
        /// An empty catalogue, for when no screwdb.lis could be had.
        /// </summary>
        internal ScrewDbLis()
        {
            BoltTypes = new List<string>();
            WasherTypes = new List<string>();
            NutTypes = new List<string>();
        }

        internal ScrewDbLis(string path)
            : this()
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 3 || fields[0].StartsWith("#"))
                {
                    continue;
                }

                List<string> types = fields[0] == "BOLT" ? BoltTypes : fields[0] == "WASHER" ? WasherTypes : NutTypes;
                if (!types.Contains(fields[1]))
                {
                    types.Add(fields[1]);
                }

                string[] values = new string[fields.Length - 3];
                Array.Copy(fields, 3, values, 0, values.Length);
                mItems[Key(fields[0], fields[1], double.Parse(fields[2], CultureInfo.InvariantCulture))] = values;
            }
        }

        #endregion

        #region Properties

        internal List<string> BoltTypes { get; private set; }

        internal List<string> WasherTypes { get; private set; }

        internal List<string> NutTypes { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The head type (XOX, CSK or CUP) of a bolt type, from its first line; null when the type
        /// is not listed.
        /// </summary>
        internal string GetHeadType(string boltType)
        {
            foreach (KeyValuePair<string, string[]> item in mItems)
            {
                if (item.Key.StartsWith("BOLT " + boltType + " "))
                {
                    return item.Value[0];
                }
            }
            return null;
        }

        /// <summary>
        /// The value in column index (0 = the first column after the diameter) of the item of the
        /// given kind (BOLT, WASHER or NUT), type and diameter; 0 when the item is not listed.
        /// </summary>
        internal double GetValue(string kind, string type, double diameter, int index)
        {
            string[] values;
            if (mItems.TryGetValue(Key(kind, type, diameter), out values))
            {
                return double.Parse(values[index], CultureInfo.InvariantCulture);
            }
            return 0;
        }

        private static string Key(string kind, string type, double diameter)
        {
            return kind + " " + type + " " + diameter.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
