// Stand-in for the review viewer's document library: welds between entities and their input data.
using System.Drawing;
using System.Linq;
using AC.Shared.Geometry;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls.Welding
{
    /// <summary>
    /// A weld entity joining a main and a secondary entity along a polygon.
    /// </summary>
    public class Weld : Entity
    {
        #region Enums
        public enum WeldStandard
        {
            ISO,
            AISC,
            EN_1993_1_8_EN
        }

        public enum WeldTypeEnum
        {
            None,
            EdgeFlange,
            SquareGrooveSquareButt,
            BevelGrooveSingleVButt,
            BevelGrooveSingleBevelButt,
            SingleVButtWithBroadRootFace,
            SingleBevelButtWithBroadRootFace,
            UGrooveSingleUButt,
            JGrooveJButt,
            BevelBacking,
            Fillet,
            Plug,
            Spot,
            Seam,
            Slot,
            FlareBevelGroove,
            FlareVGroove,
            CornerFlange,
            PartialPenetrationSingleBevelButtPlusFillet,
            PartialPenetrationSquareGroovePlusFillet,
            MeltThrough,
            SteepFlankedBevelGrooveSingleVButt,
            SteepFlankedBevelGrooveSingleBevelButt,
            Edge,
            IsoSurfacing,
            Fold,
            Inclined
        }

        public enum WeldContourEnum
        {
            None,
            Flush,
            Convex,
            Concave
        }

        public enum WeldFinishEnum
        {
            None,
            Chip,
            Flush,
            Grind,
            Machine,
            SmoothBlended
        }

        public enum WeldProcessEnum
        {
            Unset,
            SubArc,
            Oxy,
            Metal,
            IncoreArc,
            Electroslag,
            Atomic
        }

        public enum WeldNDTInspectionEnum
        {
            Unset,
            None,
            Full,
            Spot,
            Visual,
            Specify
        }

        public enum WeldElectrodeClassificationEnum
        {
            Unset,
            E70XX,
            E80XX,
            E100XX,
            F7XX_EXXX_XX,
            F7XX_ECXX_CXX,
            F9XX_EXXX_XX
        }

        public enum WeldSizeDefinitionEnum
        {
            SizeBasedOnTheThroat,
            SizeBasedOnThicknessOfParts
        }

        public enum WeldHistoryEnum
        {
            Planned,
            Executed
        }
        #endregion

        #region Fields
        internal static readonly string LengthKey = "Weld Length";
        internal static readonly string TypeAboveKey = "Weld Type Above";
        internal static readonly string TypeBelowKey = "Weld Type Below";
        internal static readonly string SizeAboveKey = "Weld Size Above";
        internal static readonly string SizeBelowKey = "Weld Size Below";
        internal static readonly string ShopWeldKey = "Shop Weld";
        #endregion

        #region Constructors
        private Weld(StruWalkerModel model, Entity mainEntity, Entity secondaryEntity, CoordinateSystem coordinateSystem,
            WeldInputData data, Vector3[] polygon)
            : base(model, null, coordinateSystem, Color.Magenta)
        {
            MainEntity = mainEntity;
            SecondaryEntity = secondaryEntity;
            Data = data;
            Polygon = polygon;
            History = WeldHistoryEnum.Planned;
            for (int i = 1; i < polygon.Length; i++)
            {
                Length += (polygon[i] - polygon[i - 1]).Length();
            }
        }
        #endregion

        #region Properties
        public Entity MainEntity { get; private set; }

        public Entity SecondaryEntity { get; private set; }

        public WeldInputData Data { get; private set; }

        public Vector3[] Polygon { get; private set; }

        /// <summary>
        /// Length of the weld along its polygon (mm).
        /// </summary>
        public double Length { get; private set; }

        public WeldHistoryEnum History { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Makes a weld between two entities; null when there is no polygon of at least two points.
        /// </summary>
        public static Weld CreateWeld(StruWalkerModel model, Entity mainEntity, Entity secondaryEntity,
            CoordinateSystem coordinateSystem, WeldInputData data, Vector3[] polygon)
        {
            if (polygon == null || polygon.Length < 2)
            {
                return null;
            }
            EnsureAttributeDefinitions(model);
            Weld weld = new Weld(model, mainEntity, secondaryEntity, coordinateSystem, data, polygon);
            weld.SetAttribute(LengthKey, (Length)weld.Length);
            weld.SetAttribute(TypeAboveKey, data.Above.WeldType.ToString());
            weld.SetAttribute(TypeBelowKey, data.Below.WeldType.ToString());
            weld.SetAttribute(SizeAboveKey, (Length)data.Above.Size);
            weld.SetAttribute(SizeBelowKey, (Length)data.Below.Size);
            weld.SetAttribute(ShopWeldKey, data.ShopWeld);
            return weld;
        }

        /// <summary>
        /// Adds the weld attribute definitions the model does not have yet.
        /// </summary>
        public static void EnsureAttributeDefinitions(StruWalkerModel model)
        {
            foreach (string key in new[] { LengthKey, SizeAboveKey, SizeBelowKey }.Where(key => model.GetAttributeDefinition(key) == null))
            {
                model.AddAttributeDefinition(key, typeof(Length));
            }
            foreach (string key in new[] { TypeAboveKey, TypeBelowKey }.Where(key => model.GetAttributeDefinition(key) == null))
            {
                model.AddAttributeDefinition(key, typeof(string));
            }
            if (model.GetAttributeDefinition(ShopWeldKey) == null)
            {
                model.AddAttributeDefinition(ShopWeldKey, typeof(bool));
            }
        }

        /// <summary>
        /// Records the state of the weld in its history.
        /// </summary>
        public void SetHistory(WeldHistoryEnum history, bool notify)
        {
            History = history;
        }
        #endregion
    }

    /// <summary>
    /// What a weld is made of: data common to both sides and the data of each side.
    /// </summary>
    public class WeldInputData
    {
        public enum SidesEnum
        {
            Same,
            Different
        }

        /// <summary>
        /// The data of one side (arrow side above, other side below).
        /// </summary>
        public class SideData
        {
            public Weld.WeldTypeEnum WeldType { get; set; }
            public double Size { get; set; }
            public double GrooveAngle { get; set; }
            public Weld.WeldContourEnum Contour { get; set; }
            public double EffectiveThroat { get; set; }
            public Weld.WeldSizeDefinitionEnum SizeDefinition { get; set; }
            public Weld.WeldProcessEnum WeldProcess { get; set; }
            public bool Stitch { get; set; }
            public double StitchLength { get; set; }
            public double StitchPitch { get; set; }
            public double StitchOffset { get; set; }
        }

        public WeldInputData()
        {
            Above = new SideData();
            Below = new SideData();
        }

        public SideData Above { get; private set; }
        public SideData Below { get; private set; }
        public bool Around { get; set; }
        public SidesEnum Sides { get; set; }
        public string ReferenceText { get; set; }
        public string Standard { get; set; }
        public Weld.WeldElectrodeClassificationEnum ElectrodeClassification { get; set; }
        public double ElectrodeCoefficient { get; set; }
        public double ElectrodeStrength { get; set; }
        public Weld.WeldNDTInspectionEnum NDTInspection { get; set; }
        public bool ShopWeld { get; set; }
        public Weld.WeldFinishEnum Finish { get; set; }
        public double RootFace { get; set; }
        public double RootOpening { get; set; }
    }
}
