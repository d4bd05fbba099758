/*
 * Copies the properties of one Tekla assembly onto a StruWalker assembly as named attributes. It
 * fetches three report-property tables in single calls, then reads the assembly's integer and
 * string user properties. It writes an attribute only where the matching key came back, except the
 * identifier, the assembly type and the name, which are always written. It also adds the
 * StruWalker assembly to the shared PositionAssemblyMap under its cleaned position mark, so
 * assemblies with the same mark end up in one list across calls. The order matters: a phase name
 * from USER_PHASE is overwritten whenever GetPhase succeeds.
 */
#region Using Statements
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.Utility;
using ACELibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures;
using Tekla.Structures.Model;
using TeklaAssembly = Tekla.Structures.Model.Assembly;

#endregion
namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        #region BIMReview Assembly Attributes
        /// <summary>
        /// Each value is guarded by two checks, the success flag of the call that filled its table
        /// and ContainsKey, so an absent property leaves that attribute unset rather than throwing.
        /// </summary>
        private void ApplyAttributes(TeklaAssembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly)
        {
            // Each Hashtable is filled by reference with the requested keys that Tekla could
            // resolve; values come back boxed as string, double or int according to the table.
            Hashtable stringReports = new Hashtable();
            Hashtable doubleReports = new Hashtable();
            Hashtable integerReports = new Hashtable();

            // One call per value type fetches every key in its TeklaAttributes list, so later
            // lookups are plain table reads.
            bool gotStringReports = teklaAssembly.GetStringReportProperties(TeklaAttributes.AssemblyStringReportProperties, ref stringReports);
            bool gotDoubleReports = teklaAssembly.GetDoubleReportProperties(TeklaAttributes.AssemblyDoubleReportProperties, ref doubleReports);
            bool gotIntegerReports = teklaAssembly.GetIntegerReportProperties(TeklaAttributes.AssemblyIntegerReportProperties, ref integerReports);

            #region Extra attributes
            Hashtable integerUserProperties = new Hashtable();
            bool gotIntegerUserProperties = teklaAssembly.GetIntegerUserProperties(ref integerUserProperties);
            // The stored integer is cast to int and used as the index into ExecutionClassStrings,
            // so its value must be a valid position in that collection.
            if (gotIntegerUserProperties && integerUserProperties.ContainsKey("EN1090_EXC_ASSEMBLY"))
                struwalkerAssembly.SetAttribute(ExecutionClassAttributeKey, ExecutionClassStrings[(int)integerUserProperties["EN1090_EXC_ASSEMBLY"]]);

            Hashtable stringUserProperties = new Hashtable();
            // User properties come in one table per value type, so cambering appears in the string
            // table and is converted below.
            bool gotStringUserProperties = teklaAssembly.GetStringUserProperties(ref stringUserProperties);
            if (gotStringUserProperties && stringUserProperties.ContainsKey("W_FINISH"))
                struwalkerAssembly.SetAttribute("Paint Code", stringUserProperties["W_FINISH"]);
            // USER_PHASE is written straight into the Attributes collection under the definition
            // looked up by PhaseNameAttributeKey, the same entry the phase block replaces further
            // down.
            if (gotStringUserProperties && stringUserProperties.ContainsKey("USER_PHASE"))
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = stringUserProperties["USER_PHASE"];
            if (gotStringUserProperties && stringUserProperties.ContainsKey("cambering"))
                struwalkerAssembly.SetAttribute(CamberingAttributeKey, Convert.ToDouble(stringUserProperties["cambering"]));
            #endregion

            if (gotStringReports && stringReports.ContainsKey(TeklaAttributes.GuidReportKey))
                struwalkerAssembly.SetAttribute(UniqueIdentifierAttributeKey, stringReports[TeklaAttributes.GuidReportKey].ToString());
            // The Tekla identifier is written unconditionally, unlike the GUID above, which
            // depends on the report succeeding.
            struwalkerAssembly.SetAttribute(IdentifierAttributeKey, teklaAssembly.Identifier.ID);

            if (gotStringReports && stringReports.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
            {
                // The same cleaned position string serves as assembly number, mark and
                // PositionAssemblyMap key, so all three stay consistent.
                struwalkerAssembly.SetAttribute(AssemblyNumberAttributeKey, RemoveOutOfDateMarkSuffix(stringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                struwalkerAssembly.SetAttribute(MarkAttributeKey, RemoveOutOfDateMarkSuffix(stringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                // The first assembly seen with a mark creates the list; later ones with the same
                // mark append. Calling this twice for the same assembly adds it twice.
                if (PositionAssemblyMap.ContainsKey(RemoveOutOfDateMarkSuffix(stringReports[TeklaAttributes.AssemblyPositionReportKey].ToString())))
                    PositionAssemblyMap[RemoveOutOfDateMarkSuffix(stringReports[TeklaAttributes.AssemblyPositionReportKey].ToString())].Add(struwalkerAssembly);
                else
                    PositionAssemblyMap.Add(RemoveOutOfDateMarkSuffix(stringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()), new List<AC.Applications.StruWalker.Controls.Assembly> { struwalkerAssembly });
            }
            string prelimMark = null;
            // GetUserProperty returns false when the property is absent, leaving the preliminary
            // mark attribute unset.
            if (teklaAssembly.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref prelimMark))
                struwalkerAssembly.SetAttribute(PreliminaryMarkAttributeKey, prelimMark);
            // GetAssemblyType's result is used directly as the key into AssemblyTypeStrings.
            struwalkerAssembly.SetAttribute(AssemblyTypeAttributeKey, AssemblyTypeStrings[teklaAssembly.GetAssemblyType()]);

            string mainPartPosition = null;
            // The as cast yields null when the main object is not a Part, and that case skips the
            // main part number.
            Tekla.Structures.Model.Part mainPart = teklaAssembly.GetMainPart() as Tekla.Structures.Model.Part;
            if (mainPart != null && mainPart.GetReportProperty(TeklaAttributes.PartPositionReportKey, ref mainPartPosition))
                struwalkerAssembly.SetAttribute(MainPartNumberAttributeKey, RemoveOutOfDateMarkSuffix(mainPartPosition));

            struwalkerAssembly.SetAttribute(NameAttributeKey, teklaAssembly.Name);

            // Hashtable values are boxed, so each is first unboxed to double and only then
            // explicitly converted to Length, Area, Volume or Mass; unboxing straight to the unit
            // type would throw InvalidCastException.
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.LengthReportKey))
                struwalkerAssembly.SetAttribute(LengthAttributeKey, (Length)(double)doubleReports[TeklaAttributes.LengthReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.GrossLengthReportKey))
                struwalkerAssembly.SetAttribute(GrossLengthAttributeKey, (Length)(double)doubleReports[TeklaAttributes.GrossLengthReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.WidthReportKey))
                struwalkerAssembly.SetAttribute(WidthAttributeKey, (Length)(double)doubleReports[TeklaAttributes.WidthReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.HeightReportKey))
                struwalkerAssembly.SetAttribute(HeightAttributeKey, (Length)(double)doubleReports[TeklaAttributes.HeightReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.RadiusReportKey))
                struwalkerAssembly.SetAttribute(RadiusAttributeKey, (Length)(double)doubleReports[TeklaAttributes.RadiusReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.AreaReportKey))
                struwalkerAssembly.SetAttribute(AreaAttributeKey, (Area)(double)doubleReports[TeklaAttributes.AreaReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.VolumeReportKey))
                struwalkerAssembly.SetAttribute(VolumeAttributeKey, (Volume)(double)doubleReports[TeklaAttributes.VolumeReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.WeightReportKey))
                struwalkerAssembly.SetAttribute(WeightAttributeKey, (Mass)(double)doubleReports[TeklaAttributes.WeightReportKey]);
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.GrossWeightReportKey))
                struwalkerAssembly.SetAttribute(GrossWeightAttributeKey, (Mass)(double)doubleReports[TeklaAttributes.GrossWeightReportKey]);
            // The centre of gravity is set only when all three coordinates are present; if any one
            // is missing, no vector is written.
            if (gotDoubleReports && doubleReports.ContainsKey(TeklaAttributes.CogXReportKey) && doubleReports.ContainsKey(TeklaAttributes.CogYReportKey) && doubleReports.ContainsKey(TeklaAttributes.CogZReportKey))
            {
                double x = (double)doubleReports[TeklaAttributes.CogXReportKey];
                double y = (double)doubleReports[TeklaAttributes.CogYReportKey];
                double z = (double)doubleReports[TeklaAttributes.CogZReportKey];
                struwalkerAssembly.SetAttribute(CentreOfGravityAttributeKey, new Vector3(x, y, z));
            }
            #region Pick Panel
            // The new Phase is replaced by the out argument; only the success result decides
            // whether it is used.
            Tekla.Structures.Model.Phase phase = new Tekla.Structures.Model.Phase();
            if (teklaAssembly.GetPhase(out phase))
            {
                // Phase number and name go straight into Attributes by definition, and the name
                // here replaces any USER_PHASE value set earlier.
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] = phase.PhaseNumber;
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = phase.PhaseName;
            }
            // The lot number is stored as the boxed object from the report table, without
            // conversion.
            if (gotIntegerReports && integerReports.ContainsKey(TeklaAttributes.LotNumberReportKey))
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = integerReports[TeklaAttributes.LotNumberReportKey];
            if (gotStringReports && stringReports.ContainsKey(TeklaAttributes.LotNameReportKey))
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = stringReports[TeklaAttributes.LotNameReportKey];
            if (gotIntegerReports && integerReports.ContainsKey(TeklaAttributes.DrawingRevisionNumberReportKey))
                struwalkerAssembly.SetAttribute(DrawingRevisionNumberAttributeKey, integerReports[TeklaAttributes.DrawingRevisionNumberReportKey]);
            if (gotStringReports && stringReports.ContainsKey(TeklaAttributes.DrawingRevisionReportKey))
                struwalkerAssembly.SetAttribute(DrawingRevisionAttributeKey, stringReports[TeklaAttributes.DrawingRevisionReportKey]);
            // Report dates are seconds counted from UnixEpochTime, unboxed as int. For example,
            // 86400 gives the epoch plus one day.
            if (gotIntegerReports && integerReports.ContainsKey(TeklaAttributes.DrawingRevisionDateReportKey))
                struwalkerAssembly.SetAttribute(DrawingRevisionDateAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)integerReports[TeklaAttributes.DrawingRevisionDateReportKey]));
            // Creation, modification and issue dates follow the same epoch conversion as the
            // revision date, each only when its report key is present.
            if (gotIntegerReports && integerReports.ContainsKey(TeklaAttributes.DrawingCreateDateReportKey))
                struwalkerAssembly.SetAttribute(DrawingDateCreatedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)integerReports[TeklaAttributes.DrawingCreateDateReportKey]));
            if (gotIntegerReports && integerReports.ContainsKey(TeklaAttributes.DrawingModifyDateReportKey))
                struwalkerAssembly.SetAttribute(DrawingDateModifiedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)integerReports[TeklaAttributes.DrawingModifyDateReportKey]));
            if (gotIntegerReports && integerReports.ContainsKey(TeklaAttributes.DrawingIssueDateReportKey))
                struwalkerAssembly.SetAttribute(DrawingDateIssuedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)integerReports[TeklaAttributes.DrawingIssueDateReportKey]));
            #endregion
        }
        #endregion
    }
}
