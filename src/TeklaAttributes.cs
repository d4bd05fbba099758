/*
 * Names the host's report properties as string constants and groups them into lists by object kind
 * and value type. Parts and assemblies each get a string, a double and an integer list; rebars,
 * bolts, bolt sets, washers and nuts get fewer. The value type decides the list, so a name must
 * sit in the list whose type matches how its value is reported. The lists reference the constants,
 * so renaming a key changes every list that holds it.
 */
using System.Collections;

namespace BIMReview
{
    /// <summary>
    /// The host's report and user property names the export reads, and the lists of names it asks
    /// for in one call per object kind.
    /// </summary>
    internal static class TeklaAttributes
    {
        #region Report keys

        /// <summary>
        /// GUID, ASSEMBLY_POS and LOT_NAME appear in several lists; each is defined once here and
        /// shared by all of them.
        /// </summary>
        public const string GuidReportKey = "GUID";
        public const string AssemblyPositionReportKey = "ASSEMBLY_POS";
        public const string PartPositionReportKey = "PART_POS";
        public const string RebarPositionReportKey = "REBAR_POS";
        public const string NamePropertyKey = "NAME";
        public const string FinishPropertyKey = "FINISH";
        public const string ProfilePropertyKey = "PROFILE";
        public const string ProfileType = "PROFILE_TYPE";
        public const string IsPolyBeamPropertyKey = "IS_POLYBEAM";
        public const string LengthReportKey = "LENGTH";
        public const string GrossLengthReportKey = "LENGTH_GROSS";
        public const string WidthReportKey = "WIDTH";
        public const string HeightReportKey = "HEIGHT";
        public const string RadiusReportKey = "RADIUS";
        public const string AreaReportKey = "AREA";
        public const string VolumeReportKey = "VOLUME";
        public const string WeightReportKey = "WEIGHT";
        public const string NetWeightReportKey = "WEIGHT_NET";
        public const string GrossWeightReportKey = "WEIGHT_GROSS";
        public const string PlateDensity = "MATERIAL.PLATE_DENSITY";
        public const string ProfileDensity = "MATERIAL.PROFILE_DENSITY";
        public const string CogXReportKey = "COG_X";
        public const string CogYReportKey = "COG_Y";
        public const string CogZReportKey = "COG_Z";
        public const string LotNameReportKey = "LOT_NAME";
        public const string LotNumberReportKey = "LOT_NUMBER";
        /// <summary>
        /// The revision mark is asked for as a string, while the revision number, the revision date
        /// and the three drawing dates go in the integer lists.
        /// </summary>
        public const string DrawingRevisionReportKey = "DRAWING.REVISION.MARK";
        public const string DrawingRevisionNumberReportKey = "DRAWING.REVISION.NUMBER";
        public const string DrawingRevisionDateReportKey = "DRAWING.REVISION.DATE";
        public const string DrawingCreateDateReportKey = "DRAWING.DATE_CREATE";
        public const string DrawingModifyDateReportKey = "DRAWING.DATE_MODIFY";
        public const string DrawingIssueDateReportKey = "DRAWING.DATE_ISSUE";
        public const string BoltStandardReportKey = "BOLT_STANDARD";
        public const string WasherNameReportKey = "WASHER.NAME";
        public const string WasherTwoNameReportKey = "WASHER2.NAME";
        public const string WasherThreeNameReportKey = "WASHER3.NAME";
        public const string WasherTypeReportKey = "WASHER.TYPE";
        public const string WasherTwoTypeReportKey = "WASHER2.TYPE";
        public const string WasherThreeTypeReportKey = "WASHER3.TYPE";
        public const string WasherWeightReportKey = "WASHER.WEIGHT";
        public const string WasherDiameterReportKey = "WASHER.DIAMETER";
        public const string WasherInnerDiameterReportKey = "WASHER.INNER_DIAMETER";
        public const string NutNameReportKey = "NUT.NAME";
        public const string NutTwoNameReportKey = "NUT2.NAME";
        public const string NutTypeReportKey = "NUT.TYPE";
        public const string NutTwoTypeReportKey = "NUT2.TYPE";
        public const string NutWeightReportKey = "NUT.WEIGHT";
        public const string NutDiameterReportKey = "NUT.DIAMETER";
        public const string NutInnerDiameterReportKey = "NUT.INNER_DIAMETER";

        #endregion

        #region User property keys

        /// <summary>
        /// These three are user property names, kept apart from the report keys and placed in none
        /// of the report lists below.
        /// </summary>
        public const string CamberUserPropertyKey = "CAMBER";
        public const string PrelimMarkUserPropertyKey = "PRELIM_MARK";
        public const string PrelimAssemblyMarkUserPropertyKey = "PRELIM_ASSEMBLY_MARK";

        #endregion

        #region Report property lists

        /// <summary>
        /// Each list is a static readonly ArrayList: the field cannot be replaced, but the list
        /// itself can still be changed, and any Add or Remove affects every later use of it. Parts
        /// get seven string names, PART_POS and ASSEMBLY_POS among them.
        /// </summary>
        public static readonly ArrayList PartStringReportProperties = new ArrayList
        {
            GuidReportKey, AssemblyPositionReportKey, PartPositionReportKey, ProfilePropertyKey, ProfileType,
            LotNameReportKey, DrawingRevisionReportKey
        };

        /// <summary>
        /// Fifteen double names for parts: sizes, area, volume, both material densities, three
        /// weights and the centre of gravity coordinates.
        /// </summary>
        public static readonly ArrayList PartDoubleReportProperties = new ArrayList
        {
            LengthReportKey, GrossLengthReportKey, WidthReportKey, HeightReportKey, RadiusReportKey, AreaReportKey,
            VolumeReportKey, PlateDensity, ProfileDensity, WeightReportKey, NetWeightReportKey, GrossWeightReportKey,
            CogXReportKey, CogYReportKey, CogZReportKey
        };

        /// <summary>
        /// IS_POLYBEAM is asked for as an integer, alongside the lot number, the revision number
        /// and the four dates.
        /// </summary>
        public static readonly ArrayList PartIntegerReportProperties = new ArrayList
        {
            IsPolyBeamPropertyKey, LotNumberReportKey, DrawingRevisionNumberReportKey, DrawingRevisionDateReportKey,
            DrawingCreateDateReportKey, DrawingModifyDateReportKey, DrawingIssueDateReportKey
        };

        /// <summary>
        /// Assemblies drop the part position and the two profile names, which leaves four string
        /// names.
        /// </summary>
        public static readonly ArrayList AssemblyStringReportProperties = new ArrayList
        {
            GuidReportKey, AssemblyPositionReportKey, LotNameReportKey, DrawingRevisionReportKey
        };

        /// <summary>
        /// The part double list without the two densities and WEIGHT_NET, which leaves twelve
        /// names.
        /// </summary>
        public static readonly ArrayList AssemblyDoubleReportProperties = new ArrayList
        {
            LengthReportKey, GrossLengthReportKey, WidthReportKey, HeightReportKey, RadiusReportKey, AreaReportKey,
            VolumeReportKey, WeightReportKey, GrossWeightReportKey, CogXReportKey, CogYReportKey, CogZReportKey
        };

        /// <summary>
        /// The part integer list without IS_POLYBEAM.
        /// </summary>
        public static readonly ArrayList AssemblyIntegerReportProperties = new ArrayList
        {
            LotNumberReportKey, DrawingRevisionNumberReportKey, DrawingRevisionDateReportKey,
            DrawingCreateDateReportKey, DrawingModifyDateReportKey, DrawingIssueDateReportKey
        };

        /// <summary>
        /// Rebars are asked only for strings: their own position key REBAR_POS and the lot name.
        /// </summary>
        public static readonly ArrayList RebarStringReportProperties = new ArrayList { RebarPositionReportKey, LotNameReportKey };

        /// <summary>
        /// Bolts are asked for ASSEMBLY_POS, name, finish and lot name as strings, and for the lot
        /// number as their only integer.
        /// </summary>
        public static readonly ArrayList BoltStringReportProperties = new ArrayList
        {
            AssemblyPositionReportKey, NamePropertyKey, FinishPropertyKey, LotNameReportKey
        };

        public static readonly ArrayList BoltIntegerReportProperties = new ArrayList { LotNumberReportKey };

        /// <summary>
        /// The bolt set match reads every one of these without a check, so all must be reported.
        /// </summary>
        public static readonly ArrayList BoltSetStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, WasherTypeReportKey, WasherTwoTypeReportKey, WasherThreeTypeReportKey,
            NutTypeReportKey, NutTwoTypeReportKey
        };

        /// <summary>
        /// Each washer and nut string list pairs that item's own name and type keys with
        /// ASSEMBLY_POS. The numbered items WASHER2, WASHER3 and NUT2 have key names of their own,
        /// so each needs its own list.
        /// </summary>
        public static readonly ArrayList WasherStringReportProperties = new ArrayList { WasherNameReportKey, WasherTypeReportKey, AssemblyPositionReportKey };
        public static readonly ArrayList WasherTwoStringReportProperties = new ArrayList { WasherTwoNameReportKey, WasherTwoTypeReportKey, AssemblyPositionReportKey };
        public static readonly ArrayList WasherThreeStringReportProperties = new ArrayList { WasherThreeNameReportKey, WasherThreeTypeReportKey, AssemblyPositionReportKey };
        /// <summary>
        /// Weight, inner diameter and diameter, in that order, under the unnumbered WASHER keys;
        /// the nut double list follows the same order under the NUT keys.
        /// </summary>
        public static readonly ArrayList WasherDoubleReportProperties = new ArrayList { WasherWeightReportKey, WasherInnerDiameterReportKey, WasherDiameterReportKey };
        public static readonly ArrayList NutStringReportProperties = new ArrayList { NutNameReportKey, NutTypeReportKey, AssemblyPositionReportKey };
        public static readonly ArrayList NutTwoStringReportProperties = new ArrayList { NutTwoNameReportKey, NutTwoTypeReportKey, AssemblyPositionReportKey };
        public static readonly ArrayList NutDoubleReportProperties = new ArrayList { NutWeightReportKey, NutInnerDiameterReportKey, NutDiameterReportKey };

        #endregion
    }
}
