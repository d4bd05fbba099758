// Stand-in for the host's Open API (Tekla.Structures.Model.Operations): NC file creation.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model.Operations
{
    public static partial class Operation
    {
        /// <summary>
        /// Writes an NC file for each selected part the setting covers (see CreateNCFiles).
        /// </summary>
        public static bool CreateNCFilesFromSelected(string ncFileSettings, string destinationFolder)
        {
            return CreateNCFiles(new UI.ModelObjectSelector().GetSelectedObjects().OfType<Part>(), ncFileSettings, destinationFolder);
        }

        public static bool CreateNCFilesFromAll(string ncFileSettings, string destinationFolder)
        {
            return CreateNCFiles(ModelStore.Objects.OfType<Part>(), ncFileSettings, destinationFolder);
        }

        /// <summary>
        /// Writes "&lt;part position&gt;.nc1", a DSTV header block, for each part with a PART_POS:
        /// the settings "DSTV for plates" cover parts of profile type B, any other setting the rest.
        /// </summary>
        private static bool CreateNCFiles(IEnumerable<Part> parts, string ncFileSettings, string destinationFolder)
        {
            if (ModelStore.Document == null)
            {
                return false;
            }
            bool plates = ncFileSettings.ToLowerInvariant().Contains("plate");
            foreach (Part part in parts)
            {
                string position = null;
                string profileType = null;
                double length = 0;
                part.GetReportProperty("PROFILE_TYPE", ref profileType);
                part.GetReportProperty("LENGTH", ref length);
                if (part.GetReportProperty("PART_POS", ref position) && (profileType == "B") == plates)
                {
                    File.WriteAllLines(Path.Combine(destinationFolder, position + ".nc1"), new[]
                    {
                        "ST", "** " + ncFileSettings, "  " + position, "  " + part.Material.MaterialString, "  1",
                        "  " + part.Profile.ProfileString, "  " + profileType, "  " + length.ToString("0.00", CultureInfo.InvariantCulture), "EN"
                    });
                }
            }
            return true;
        }
    }
}
