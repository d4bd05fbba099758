// Stand-in for the host's Open API (Tekla.Structures.Model.Operations): running macros.
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model.Operations
{
    public static partial class Operation
    {
        #region Fields
        /// <summary>The screwdb.lis columns of each catalogue element (see stubs/Tekla/Model/SCREWDB.md).</summary>
        private static readonly string[][] mScrewColumns =
        {
            new[] { "Bolt", "type", "diameter", "headType", "headWidth", "headThickness", "headAcross" },
            new[] { "Washer", "type", "diameter", "thickness", "innerDiameter", "outerDiameter" },
            new[] { "Nut", "type", "diameter", "thickness", "width", "across" }
        };
        #endregion

        #region Methods
        /// <summary>
        /// Runs a macro. The only macro known is "Export Bolt Catalog.cs": it writes the screw
        /// catalogue of model.xml to screwdb.lis in the model folder. Others are not found (false).
        /// </summary>
        public static bool RunMacro(string fileName)
        {
            if (fileName != "Export Bolt Catalog.cs" || ModelStore.Catalog == null)
            {
                return false;
            }
            var lines = ModelStore.Catalog.Elements()
                .Select(e => mScrewColumns.FirstOrDefault(c => c[0] == e.Name.LocalName)?.Select((c, i) => i == 0 ? c.ToUpperInvariant() : (string)e.Attribute(c) ?? "0"))
                .Where(l => l != null)
                .Select(l => string.Join(" ", l));
            File.WriteAllLines(Path.Combine(ModelStore.ModelPath, "screwdb.lis"), lines);
            return true;
        }
        #endregion
    }
}
