// Stand-in for the host's Open API (Tekla.Structures.Model): welds read from model.xml.
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// A weld between a main and a secondary object. model.xml gives its data as attributes named
    /// like the properties; X of its system runs along the weld, the origin at its middle.
    /// </summary>
    public abstract class BaseWeld : ModelObject
    {
        #region Enums
        public enum WeldTypeEnum
        {
            WELD_TYPE_NONE,
            WELD_TYPE_EDGE_FLANGE,
            WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_U_GROOVE_SINGLE_U_BUTT,
            WELD_TYPE_J_GROOVE_J_BUTT,
            WELD_TYPE_BEVEL_BACKING,
            WELD_TYPE_FILLET,
            WELD_TYPE_PLUG,
            WELD_TYPE_SPOT,
            WELD_TYPE_SEAM,
            WELD_TYPE_SLOT,
            WELD_TYPE_FLARE_BEVEL_GROOVE,
            WELD_TYPE_FLARE_V_GROOVE,
            WELD_TYPE_CORNER_FLANGE,
            WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET,
            WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET,
            WELD_TYPE_MELT_THROUGH,
            STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT,
            STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            EDGE,
            ISO_SURFACING,
            FOLD,
            INCLINED
        }

        public enum WeldContourEnum
        {
            WELD_CONTOUR_NONE,
            WELD_CONTOUR_FLUSH,
            WELD_CONTOUR_CONVEX,
            WELD_CONTOUR_CONCAVE
        }

        /// <summary>NONE and WELD_FINISH_NONE are the same value.</summary>
        public enum WeldFinishEnum
        {
            WELD_FINISH_NONE,
            NONE = WELD_FINISH_NONE,
            WELD_FINISH_GRIND,
            WELD_FINISH_MACHINE,
            WELD_FINISH_CHIP,
            WELD_FINISH_FLUSH,
            WELD_FINISH_SMOOTH_BLENDED
        }

        public enum WeldProcessTypeEnum
        {
            None,
            SubArc,
            Oxy,
            Metal,
            IncoreArc,
            Electroslag,
            Atomic
        }

        public enum WeldNDTInspectionEnum
        {
            None,
            Full,
            Spot,
            Visual,
            Specify
        }

        public enum WeldElectrodeClassificationEnum
        {
            None,
            E70XX,
            E90XX,
            E100XX,
            E110XX,
            F7XX_EXXX_XX,
            F7XX_ECXX_CXX,
            F9XX_EXXX_XX
        }
        #endregion

        #region Fields
        private int mMainObject;
        private int mSecondaryObject;
        #endregion

        #region Properties
        /// <summary>
        /// Read-only in this stub, looked up by id in the loaded model on each read; in Tekla's API
        /// MainObject and SecondaryObject can also be set by the caller.
        /// </summary>
        public ModelObject MainObject
        {
            get { return ModelStore.Find(mMainObject); }
        }

        public ModelObject SecondaryObject
        {
            get { return ModelStore.Find(mSecondaryObject); }
        }

        public bool AroundWeld { get; set; }
        public bool ShopWeld { get; set; }
        public bool StitchWeld { get; set; }
        public string ReferenceText { get; set; } = "";
        public string Standard { get; set; } = "";
        public WeldProcessTypeEnum ProcessType { get; set; }
        public WeldNDTInspectionEnum NDTInspection { get; set; }
        public WeldElectrodeClassificationEnum ElectrodeClassification { get; set; }
        public double ElectrodeCoefficient { get; set; }
        public double ElectrodeStrength { get; set; }
        public WeldTypeEnum TypeAbove { get; set; }
        public WeldTypeEnum TypeBelow { get; set; }
        public double SizeAbove { get; set; }
        public double SizeBelow { get; set; }
        public double AngleAbove { get; set; }
        public double AngleBelow { get; set; }
        public WeldContourEnum ContourAbove { get; set; }
        public WeldContourEnum ContourBelow { get; set; }
        public WeldFinishEnum FinishAbove { get; set; }
        public WeldFinishEnum FinishBelow { get; set; }
        public double EffectiveThroatAbove { get; set; }
        public double EffectiveThroatBelow { get; set; }
        public string PrefixAboveLine { get; set; } = "";
        public string PrefixBelowLine { get; set; } = "";
        public double RootFaceAbove { get; set; }
        public double RootFaceBelow { get; set; }
        public double RootOpeningAbove { get; set; }
        public double RootOpeningBelow { get; set; }
        public double LengthAbove { get; set; }
        public double LengthBelow { get; set; }
        public double PitchAbove { get; set; }
        public double PitchBelow { get; set; }
        #endregion

        #region Methods
        internal override void Load(XElement element)
        {
            base.Load(element);
            Fields.Read(this, element);
            mMainObject = Xml.I(element, "mainObject");
            mSecondaryObject = Xml.I(element, "secondaryObject");
        }
        #endregion
    }

    /// <summary>A straight weld, its length given by the report property WELD_LENGTH1.</summary>
    public class Weld : BaseWeld
    {
    }

    /// <summary>A weld along a polygon; points in the current work plane, as of the last Select().</summary>
    public class PolygonWeld : BaseWeld
    {
        #region Properties
        /// <summary>
        /// Only Load sets the polygon here; in Tekla's API callers can set it too.
        /// </summary>
        public Polygon Polygon { get; private set; }
        #endregion

        #region Methods
        internal override void Load(XElement element)
        {
            base.Load(element);
            Polygon = new Polygon();
            Polygon.Points.AddRange(Fields.Points(element, "points").Select(WorkPlane.ToCurrent).ToArray());
        }
        #endregion
    }

    /// <summary>A weld that groups other welds.</summary>
    public class LogicalWeld : BaseWeld
    {
    }
}
