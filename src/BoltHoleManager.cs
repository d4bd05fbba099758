using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// Gives bolt types and head, washer and nut sizes from the model's screw catalogue
    /// (screwdb.lis in the model folder), and keeps the hole collections of every exported part
    /// and the complex bolt groups among them.
    /// </summary>
    internal class BoltHoleManager
    {
        #region Fields

        /// <summary>
        /// Null when the catalogue could not be exported; then every size is 0.
        /// </summary>
        private ScrewDbLis mScrewDb;

        private Dictionary<int, HoleGroupCollection> mHoleGroupCollections = new Dictionary<int, HoleGroupCollection>();

        #endregion

        #region Constructors

        /// <summary>
        /// Exports the catalogue with the bolt set dialog's macro when the model folder has no
        /// screwdb.lis yet.
        /// </summary>
        internal BoltHoleManager(Model model)
        {
            ComplexBoltGroups = new Dictionary<int, ComplexBoltGroup>();

            string screwDbPath = Path.Combine(model.GetInfo().ModelPath, "screwdb.lis");
            if (!File.Exists(screwDbPath))
            {
                BoltSetForm.ExportBoltCatalog();
            }
            if (File.Exists(screwDbPath))
            {
                mScrewDb = new ScrewDbLis(screwDbPath);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Complex bolt groups by bolt group identifier.
        /// </summary>
        internal Dictionary<int, ComplexBoltGroup> ComplexBoltGroups { get; private set; }

        #endregion

        #region Catalogue

        /// <summary>
        /// The head type of a bolt type; hexagon head when the catalogue does not list it.
        /// </summary>
        internal ScrewItemType GetBoltType(string boltType)
        {
            string headType = mScrewDb != null ? mScrewDb.GetHeadType(boltType) : null;
            return headType == "CSK" ? ScrewItemType.BoltCSK : headType == "CUP" ? ScrewItemType.BoltCup : ScrewItemType.BoltXOX;
        }

        /// <summary>
        /// Hexagon head width across flats and height, in the order BoltLogic.CreateHexNut takes them.
        /// </summary>
        internal void GetXOXBoltHeadParameters(string boltType, double diameter, out double width, out double thickness)
        {
            width = Value("BOLT", boltType, diameter, 1);
            thickness = Value("BOLT", boltType, diameter, 2);
        }

        /// <summary>
        /// Largest diameter of a countersunk head.
        /// </summary>
        internal void GetCSKBoltHeadParameters(string boltType, double diameter, out double across)
        {
            across = Value("BOLT", boltType, diameter, 3);
        }

        /// <summary>
        /// Cup head height and diameter.
        /// </summary>
        internal void GetCupHeadParameters(string boltType, double diameter, out double thickness, out double across)
        {
            thickness = Value("BOLT", boltType, diameter, 1);
            across = Value("BOLT", boltType, diameter, 3);
        }

        internal void GetWasherParameters(string washerType, double diameter, out double thickness, out double innerDiameter, out double outerDiameter)
        {
            thickness = Value("WASHER", washerType, diameter, 0);
            innerDiameter = Value("WASHER", washerType, diameter, 1);
            outerDiameter = Value("WASHER", washerType, diameter, 2);
        }

        /// <summary>
        /// Nut thickness, width across flats and width across corners.
        /// </summary>
        internal void GetNutParameters(string nutType, double diameter, out double thickness, out double width, out double across)
        {
            thickness = Value("NUT", nutType, diameter, 0);
            width = Value("NUT", nutType, diameter, 1);
            across = Value("NUT", nutType, diameter, 2);
        }

        private double Value(string kind, string type, double diameter, int index)
        {
            return mScrewDb != null ? mScrewDb.GetValue(kind, type, diameter, index) : 0;
        }

        #endregion

        #region Holes

        /// <summary>
        /// Works out and keeps the holes that the part's bolt groups make in its solid.
        /// </summary>
        internal HoleGroupCollection CalculateHoles(Part part, Solid solid)
        {
            HoleGroupCollection holes = new HoleGroupCollection(part, solid, this);
            mHoleGroupCollections[part.Identifier.ID] = holes;
            return holes;
        }

        internal HoleGroupCollection GetHoleGroupCollection(int partId)
        {
            return mHoleGroupCollections[partId];
        }

        /// <summary>
        /// The holes one bolt group makes in one part; null when the part's holes were not worked
        /// out or the group does not bolt it.
        /// </summary>
        internal HoleCollection GetHoleCollection(int partId, int boltGroupId)
        {
            HoleGroupCollection holeGroups;
            HoleCollection holes = null;
            if (mHoleGroupCollections.TryGetValue(partId, out holeGroups))
            {
                holeGroups.HoleCollections.TryGetValue(boltGroupId, out holes);
            }
            return holes;
        }

        /// <summary>
        /// Orders each complex group's parts along the bolt, head side first, as the host numbers
        /// them for Hole1 to Hole5: only the first part keeps a countersink, and the parts whose
        /// hole flag is set get the group's slot. Then, in every part with complex holes, holes
        /// lying inside another group's wider hole are eliminated.
        /// </summary>
        internal void ResolveComplexHoles()
        {
            foreach (ComplexBoltGroup complexBoltGroup in ComplexBoltGroups.Values)
            {
                BoltGroup boltGroup = complexBoltGroup.BoltGroup;
                bool[] slotted = { boltGroup.Hole1, boltGroup.Hole2, boltGroup.Hole3, boltGroup.Hole4, boltGroup.Hole5 };
                List<HoleCollection> parts = complexBoltGroup.HoleCollectionList
                    .Where(holes => holes.Count > 0)
                    .OrderByDescending(holes => holes.BoltGroupCoords.AxisZ().Dot((holes[0].StartPoint - holes.BoltGroupCoords.Origin).ToVector()))
                    .ToList();

                for (int i = 0; i < parts.Count; i++)
                {
                    parts[i].Countersunk = complexBoltGroup.Countersunk && i == 0;
                    if (i < slotted.Length && slotted[i] && (boltGroup.SlottedHoleX > 0 || boltGroup.SlottedHoleY > 0))
                    {
                        parts[i].SlotDefinition = new SlotDefinition(boltGroup, i, parts[i].Radius);
                    }
                }
            }

            foreach (HoleGroupCollection holeGroups in mHoleGroupCollections.Values)
            {
                if (holeGroups.ContainsComplex)
                {
                    holeGroups.EliminateHoles();
                }
            }
        }

        #endregion
    }
}
