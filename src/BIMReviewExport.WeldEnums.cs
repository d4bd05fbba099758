/*
 * Translates weld attributes read from a Tekla Structures BaseWeld into the matching enum values
 * of the StruWalker Welding.Weld type used by the BIM Review export. Each of the three private
 * static methods handles one attribute: weld type, contour or finish. Each uses a switch that maps
 * a Tekla member to the target member of the same meaning, mostly by dropping the WELD_TYPE_,
 * WELD_CONTOUR_ or WELD_FINISH_ prefix and using Pascal case. The methods share no state and can
 * be called in any order. Any input a switch does not list falls through to the target None member
 * instead of throwing.
 */
using System.Windows.Forms;
using Tekla.Structures.Model;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using TeklaWeld = Tekla.Structures.Model.BaseWeld;

namespace BIMReview
{
    /// <summary>
    /// Tekla Structures extension helper for BIM Review V17 export
    /// </summary>
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Maps a Tekla weld type to the StruWalker weld type by name. For example,
        /// WELD_TYPE_FILLET yields Fillet and WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT yields
        /// SquareGrooveSquareButt.
        /// </summary>
        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum ConvertWeldType(TeklaWeld.WeldTypeEnum teklaWeldType)
        {
            // Every case returns directly, so the order of the cases does not change any result. A
            // Tekla member may appear in only one case label, or the switch will not compile.
            switch (teklaWeldType)
            {
                // An explicit Tekla "none" and an unmatched value both give None, so the returned
                // value alone cannot tell the two apart.
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_NONE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.None;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_EDGE_FLANGE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.EdgeFlange;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SquareGrooveSquareButt;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.BevelGrooveSingleVButt;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.BevelGrooveSingleBevelButt;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleVButtWithBroadRootFace;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleBevelButtWithBroadRootFace;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_U_GROOVE_SINGLE_U_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.UGrooveSingleUButt;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_J_GROOVE_J_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.JGrooveJButt;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_BEVEL_BACKING: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.BevelBacking;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_FILLET: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Fillet;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_PLUG: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Plug;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_SPOT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Spot;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_SEAM: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Seam;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_SLOT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Slot;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_FLARE_BEVEL_GROOVE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FlareBevelGroove;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_FLARE_V_GROOVE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FlareVGroove;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_CORNER_FLANGE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.CornerFlange;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.PartialPenetrationSingleBevelButtPlusFillet;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.PartialPenetrationSquareGroovePlusFillet;
                case TeklaWeld.WeldTypeEnum.WELD_TYPE_MELT_THROUGH: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.MeltThrough;
                // These Tekla members have no WELD_TYPE_ prefix. Match them exactly as Tekla
                // names them, or the switch will not compile.
                case TeklaWeld.WeldTypeEnum.STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SteepFlankedBevelGrooveSingleVButt;
                case TeklaWeld.WeldTypeEnum.STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SteepFlankedBevelGrooveSingleBevelButt;
                case TeklaWeld.WeldTypeEnum.EDGE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Edge;
                case TeklaWeld.WeldTypeEnum.ISO_SURFACING: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.IsoSurfacing;
                case TeklaWeld.WeldTypeEnum.FOLD: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Fold;
                case TeklaWeld.WeldTypeEnum.INCLINED: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.Inclined;
                // Reached by any Tekla value that has no case, such as an integer cast to the enum
                // that matches no member. A Tekla member needs its own case here to map to
                // anything other than None.
                default: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.None;
            }
        }

        /// <summary>
        /// Maps the Tekla weld contour (concave, convex, flush or none) to the StruWalker contour
        /// enum. For example, WELD_CONTOUR_CONVEX becomes Convex.
        /// </summary>
        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldContourEnum ConvertWeldContour(TeklaWeld.WeldContourEnum teklaWeldContour)
        {
            switch (teklaWeldContour)
            {
                case TeklaWeld.WeldContourEnum.WELD_CONTOUR_CONCAVE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldContourEnum.Concave;
                case TeklaWeld.WeldContourEnum.WELD_CONTOUR_CONVEX: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldContourEnum.Convex;
                case TeklaWeld.WeldContourEnum.WELD_CONTOUR_FLUSH: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldContourEnum.Flush;
                // Listed explicitly even though the default gives the same None, so every named
                // contour member shown here has its own case.
                case TeklaWeld.WeldContourEnum.WELD_CONTOUR_NONE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldContourEnum.None;
                // An unlisted contour value is exported as having no contour rather than raising
                // an error.
                default: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldContourEnum.None;
            }
        }

        /// <summary>
        /// Maps the Tekla weld finish to the StruWalker finish enum using the same prefix-dropping
        /// pattern. For example, WELD_FINISH_SMOOTH_BLENDED becomes SmoothBlended and
        /// WELD_FINISH_GRIND becomes Grind.
        /// </summary>
        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum ConvertWeldFinish(TeklaWeld.WeldFinishEnum teklaWeldFinish)
        {
            switch (teklaWeldFinish)
            {
                // The cases are in alphabetical order of the Tekla names, and the order has no
                // effect because each case returns at once.
                case TeklaWeld.WeldFinishEnum.WELD_FINISH_CHIP: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.Chip;
                case TeklaWeld.WeldFinishEnum.WELD_FINISH_FLUSH: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.Flush;
                case TeklaWeld.WeldFinishEnum.WELD_FINISH_GRIND: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.Grind;
                case TeklaWeld.WeldFinishEnum.WELD_FINISH_MACHINE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.Machine;
                case TeklaWeld.WeldFinishEnum.WELD_FINISH_NONE: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.None;
                case TeklaWeld.WeldFinishEnum.WELD_FINISH_SMOOTH_BLENDED: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.SmoothBlended;
                // Unlisted finish values are exported as None, the same result as WELD_FINISH_NONE
                // above, so a caller cannot tell an unknown finish from no finish.
                default: return AC.Applications.StruWalker.Controls.Welding.Weld.WeldFinishEnum.None;
            }
        }
    }
}
