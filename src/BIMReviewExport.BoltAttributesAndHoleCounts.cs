namespace BIMReview
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
    using AC.Applications.StruWalker.Controls;
    using AC.Shared.Geometry;
    using AC.Shared.Utility;
	using Tekla.Structures;
	using Tekla.Structures.Catalogs;
	using Tekla.Structures.Geometry3d;
	using Tekla.Structures.Model;
	using Tekla.Structures.Model.UI;
    using DBObjects = AC.Shared.StruCad.DBObjects;
    using FaceEntity = AC.Applications.StruWalker.Controls.FaceEntity;
    using Vector3 = AC.Shared.Geometry.Vector3;
    using Point = Tekla.Structures.Geometry3d.Point;

#pragma warning disable 169, 0414

	internal sealed partial class BIMReviewExport
    {
		#region     ApplyAttributes

        private void ApplyAttributes(
            Tekla.Structures.Model.Reinforcement teklaReinforcement,
            Entity struwalkerEntity,
            AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly)
        {
            Hashtable reportStrings = new Hashtable();
            Hashtable reportDoubles = new Hashtable();
            Hashtable reportIntegers = new Hashtable();

            // The double and integer queries use the part property lists, while the string query
            // uses the rebar list.
            bool reportStringsAvailable = teklaReinforcement.GetStringReportProperties(TeklaAttributes.RebarStringReportProperties,
                ref reportStrings);

            bool reportDoublesAvailable = teklaReinforcement.GetDoubleReportProperties(TeklaAttributes.PartDoubleReportProperties,
                ref reportDoubles);

            bool reportIntegersAvailable = teklaReinforcement.GetIntegerReportProperties(TeklaAttributes.PartIntegerReportProperties,
                ref reportIntegers);

            // Setting a unique identifier for the part. This will be used when corresponding entities are imported into ACE.
            // This identifier maps the entities with the parts. This ID is useful when there be multiple parts which has the same
            // Mark value. 
            struwalkerEntity.SetAttribute(UniqueIdentifierAttributeKey, teklaReinforcement.Identifier.ID.ToString());

            // The identifier is stored a second time as a number, alongside its string form above,
            // under a different key.
            struwalkerEntity.SetAttribute(IdentifierAttributeKey, teklaReinforcement.Identifier.ID);

            // Setting a unique identifier for the part. This will be used when corresponding parts are imported into ACE.
            struwalkerEntity.SetInstanceID(teklaReinforcement.Identifier.ID.ToString());

            // Setting the rebar position (Mark) of the part.
            if (reportStringsAvailable)
            {
                // The mark is taken only from the rebar position, and any out-of-date suffix is
                // removed first, so all keys and values below match on the stripped mark.
                if (reportStrings.ContainsKey(TeklaAttributes.RebarPositionReportKey))
                {
                    // From here Part is related to C_REINFORCEMENT_NUMBER
                    struwalkerEntity.SetAttribute(RebarNumberAttributeKey,
                        RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.RebarPositionReportKey].ToString()));

                    // Note: Reinfocement Bar has special behavior! Mark is always equal to C_REINFORCEMENT_NUMBER
                    struwalkerEntity.SetAttribute(MarkAttributeKey,
                        RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.RebarPositionReportKey].ToString()));

                    // Mapping the entites corresponding to their position.
                    if (PositionEntityMap.ContainsKey(RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.RebarPositionReportKey].ToString())))
                    {
                        // Entities that share a stripped mark are grouped under one key, so
                        // several bars with the same mark end up in a single list.
                        PositionEntityMap[RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.RebarPositionReportKey].ToString())].Add(struwalkerEntity);
                    }
                    else
                    {
                        // The first entity seen for a mark starts that mark's list.
                        PositionEntityMap.Add(RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.RebarPositionReportKey].ToString()), 
                            new System.Collections.Generic.List<Entity>() { struwalkerEntity });
                    }
                }
            }

            // The preliminary mark is written only when the user property exists, and otherwise
            // the attribute is left unset.
            string prelimMarkFull = null;

            if (teklaReinforcement.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref prelimMarkFull))
            {
                struwalkerEntity.SetAttribute(PreliminaryMarkAttributeKey, prelimMarkFull);
            }

            // Setting the name of the part.
            struwalkerEntity.SetAttribute(NameAttributeKey, teklaReinforcement.Name);

            // Setting the Tekla class for the part.
            struwalkerEntity.SetAttribute(ClassAttributeKey, teklaReinforcement.Class.ToString());

            // Setting the Material Grade for part.
            struwalkerEntity.SetAttribute(MaterialAttributeKey, teklaReinforcement.Grade);

            // Setting the Length of the part.
            if (reportDoublesAvailable)
            {
                // Each measured value is written only when its key was reported, so missing
                // properties leave the attribute unset and do not write zero.
                if (reportDoubles.ContainsKey(TeklaAttributes.LengthReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        LengthAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.LengthReportKey]);
                }
            }

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.GrossLengthReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        GrossLengthAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.GrossLengthReportKey]);
                }
            }

            // Setting Width attribute of the part.
            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.WidthReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        WidthAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.WidthReportKey]);
                }
            }


            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.HeightReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        HeightAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.HeightReportKey]);
                }
            }

            // Setting the Area of the part.
            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.AreaReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        AreaAttributeKey,
                        (Area)(double)reportDoubles[TeklaAttributes.AreaReportKey]);
                }
            }

            // Setting the Volume of the part.
            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.VolumeReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        VolumeAttributeKey,
                        (Volume)(double)reportDoubles[TeklaAttributes.VolumeReportKey]);
                }
            }

            // Setting the Weight of the part.
            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.WeightReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        WeightAttributeKey,
                        (Mass)(double)reportDoubles[TeklaAttributes.WeightReportKey]);
                }
            }

            // Setting the Gross Weght of the part.
            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.GrossWeightReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        GrossWeightAttributeKey,
                        (Mass)(double)reportDoubles[TeklaAttributes.GrossWeightReportKey]);
                }
            }


            // Setting the Center of Gravity of the part.
            if (reportDoublesAvailable)
            {
                // The centre of gravity is written only when all three coordinates are present,
                // and a partial set writes nothing.
                if (reportDoubles.ContainsKey(TeklaAttributes.CogXReportKey) &&
                    reportDoubles.ContainsKey(TeklaAttributes.CogYReportKey) &&
                    reportDoubles.ContainsKey(TeklaAttributes.CogZReportKey))
                {
                    double x = (double)reportDoubles[TeklaAttributes.CogXReportKey];
                    double y = (double)reportDoubles[TeklaAttributes.CogYReportKey];
                    double z = (double)reportDoubles[TeklaAttributes.CogZReportKey];
                    struwalkerEntity.SetAttribute(
                    CentreOfGravityAttributeKey,
                    new Vector3(x, y, z));
                }
            }

            // Setting Phase.
            Phase phase = new Phase();

            // The phase is written only when GetPhase succeeds, and the number and name are always
            // set together.
            if (teklaReinforcement.GetPhase(out phase))
            {
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] =
                    phase.PhaseNumber;

                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] =
                    phase.PhaseName;
            }

            #region Setting lot information
            /// <summary>
            /// In ideal case, only attributes which are set in the Tekla's meta data will get reported.
            /// But for this customer, lot numbers and lot names are coming from the assembly level. We need hooks into
            /// the Tekla parts along with the lot information which was got imported with STAN files. The workaround for this
            /// is to get the Lot number and lot name from the present level in Tekla meta data, but also manually set the 
            /// assembly's lot numbers and names, which will be reported as it is.
            /// </summary>
            if (struwalkerAssembly == null)
            {
                // Rebar cannot belong to an assembly!
                // Setting Lot Number.
                if (reportIntegersAvailable)
                {
                    // Without an assembly, the lot values come from the object's own report
                    // properties.
                    if (reportIntegers.ContainsKey(TeklaAttributes.LotNumberReportKey))
                    {
                        struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] =
                            reportIntegers[TeklaAttributes.LotNumberReportKey];
                    }
                }

                // Setting Lot Name.
                if (reportStringsAvailable)
                {
                    if (reportStrings.ContainsKey(TeklaAttributes.LotNameReportKey))
                    {
                        struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] =
                            reportStrings[TeklaAttributes.LotNameReportKey];
                    }
                }
            }
            else
            {
                // Setting Lot Number.
                int lotNumber = 0;
                // With an assembly, the lot values are copied from that assembly's attributes and
                // override the object's own. A missing assembly attribute leaves the entity's lot
                // unset.
                if (struwalkerAssembly.GetAttribute(
                    struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey),
                    out lotNumber))
                {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] =
                        lotNumber;
                }

                // Setting Lot Name.
                string lotName = null;
                if (struwalkerAssembly.GetAttribute(
                    struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey),
                    out lotName))
                {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] =
                        lotName;
                }
            }
            #endregion
        }

        /// <summary>
        /// Sets the common attributes which can be comman for normal bolt groups as well as bolt sets
        /// </summary>
        /// <param name="teklaBoltGroup">Tekla Bolt</param>
        /// <param name="struwalkerEntity">Struwalker bolt</param>
        /// <param name="struwalkerAssembly">Struwalker assembly</param>
        /// <param name="setIdentifiers">Set the identifier from the Tekla bolt group.</param>
        /// <param name="boltSet">True if the bolt which is being worked on is a bolt set.</param>
        private void ApplyAttributes(
            Tekla.Structures.Model.BoltGroup teklaBoltGroup,
            Entity struwalkerEntity,
            AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly,
            bool setIdentifiers = true,
            bool boltSet = false)
        {
            // This hashtable will contain string attribute.

            Hashtable reportStrings = new Hashtable();
            Hashtable reportDoubles = new Hashtable();
            Hashtable reportIntegers = new Hashtable();

            // Bolt groups report strings and integers from the bolt lists.
            bool reportStringsAvailable = teklaBoltGroup.GetStringReportProperties(
                TeklaAttributes.BoltStringReportProperties,
                ref reportStrings);

            bool reportDoublesAvailable = false;

            bool reportIntegersAvailable = teklaBoltGroup.GetIntegerReportProperties(
                TeklaAttributes.BoltIntegerReportProperties,
                ref reportIntegers);

            // When setIdentifiers is false, the caller supplies the identifier, so it is not
            // overwritten here.
            if (setIdentifiers)
            {
                struwalkerEntity.SetAttribute(
                        IdentifierAttributeKey,
                        teklaBoltGroup.Identifier.ID);
            }

            if (reportStringsAvailable)
            {
                // Bolts take the assembly position as their number, with the out-of-date suffix
                // removed.
                if (reportStrings.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
                {
                    // From here Bolt is equated with the Assembly position as of now.
                    // On General Terms these handiling is correct.
                    struwalkerEntity.SetAttribute(
                        AssemblyNumberAttributeKey,
                        RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                }
            }

            // Note: In any case, the attribute Name only is being considered on the ACE side. The profile is not read on the ACE side!
            if (reportStringsAvailable)
            {
                if (reportStrings.ContainsKey(TeklaAttributes.NamePropertyKey))
                {
                    // For a bolt set, a suffix is appended so the set's name differs from a plain
                    // bolt of the same name.
                    string name = boltSet ? reportStrings[TeklaAttributes.NamePropertyKey].ToString() + BIMReviewStrings.SetCaption 
                        : reportStrings[TeklaAttributes.NamePropertyKey].ToString();

                    // Setting the NameAttributeKey.
                    struwalkerEntity.SetAttribute(NameAttributeKey, name);

                    // Setting profile attribute.
                    // We are setting the profile as same as name that is done because currently
                    // on ACE side we are considering name only when confinguring the parts first time. 
                    struwalkerEntity.SetAttribute(ProfileAttributeKey, name);
                }
            }

            // Setting the Finish attribute.
            if (reportStringsAvailable)
            {
                if (reportStrings.ContainsKey(TeklaAttributes.FinishPropertyKey))
                {
                    struwalkerEntity.SetAttribute(FinishAttributeKey, reportStrings[TeklaAttributes.FinishPropertyKey]);
                }
            }

            // The bolt size is written as a length for every bolt group, whether or not it is
            // reported.
            struwalkerEntity.SetAttribute(
                    SizeAttributeKey,
                    (Length)teklaBoltGroup.BoltSize);

            // Setting Material.
            struwalkerEntity.SetAttribute(MaterialAttributeKey, teklaBoltGroup.BoltStandard);
            // The bolt standard is written both as the material and as its own attribute.
            struwalkerEntity.SetAttribute(BoltStandardKey, teklaBoltGroup.BoltStandard);

            // Setting the Bolt Type.
            struwalkerEntity.SetAttribute(
                BoltTypeKey,
                teklaBoltGroup.BoltType == BoltGroup.BoltTypeEnum.BOLT_TYPE_SITE ? "Site" : "Workshop");

            // Setting Bolt count.
            struwalkerEntity.SetAttribute(BoltCountKey, teklaBoltGroup.BoltPositions.Count);

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.LengthReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        LengthAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.LengthReportKey]);
                }
            }

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.GrossLengthReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        GrossLengthAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.GrossLengthReportKey]);
                }
            }

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.WeightReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        WeightAttributeKey,
                        (Mass)(double)reportDoubles[TeklaAttributes.WeightReportKey]);
                }
            }

            // Setting the phase.
            Phase phase = new Phase();
            // The phase number and name are written only when GetPhase succeeds.
            if (teklaBoltGroup.GetPhase(out phase))
            {
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] =
                    phase.PhaseNumber;

                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] =
                    phase.PhaseName;
            }

            // Setting Elemnt Type.
            struwalkerEntity.SetAttribute(ElementTypeAttributeKey, "IfcMechanicalFastener");

            #region     Setting lot informatiom
            /// <summary>
            /// In ideal case, only attributes which are set in the Tekla's meta data will get reported.
            /// But for this customer, lot numbers and lot names are coming from the assembly level. We need hooks into
            /// the Tekla parts along with the lot information which was got imported with STAN files. The workaround for this
            /// is to get the Lot number and lot name from the present level in Tekla meta data, but also manually set the 
            /// assembly's lot numbers and names, which will be reported as it is.
            /// </summary>
            if (struwalkerAssembly == null)
            {
                // Setting Lot Number.
                if (reportIntegersAvailable)
                {
                    // The lot values follow the same rule as for reinforcement: the object's own
                    // report values when there is no assembly, and the assembly's values
                    // otherwise.
                    if (reportIntegers.ContainsKey(TeklaAttributes.LotNumberReportKey))
                    {
                        struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] =
                            reportIntegers[TeklaAttributes.LotNumberReportKey];
                    }
                }

                // Setting Lot Name.
                if (reportStringsAvailable)
                {
                    if (reportStrings.ContainsKey(TeklaAttributes.LotNameReportKey))
                    {
                        struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] =
                            reportStrings[TeklaAttributes.LotNameReportKey];
                    }
                }
            }
            else
            {
                // Setting Lot Number.
                int lotNumber = 0;
                if (struwalkerAssembly.GetAttribute(
                    struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey),
                    out lotNumber))
                {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] =
                        lotNumber;
                }

                // Setting Lot Name.
                string lotName = null;
                if (struwalkerAssembly.GetAttribute(
                    struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey),
                    out lotName))
                {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] =
                        lotName;
                }
            }
            #endregion
        }

        /// <summary>
        /// Setting the attribute related to the nuts
        /// </summary>
        /// <param name="teklaBoltGroup"></param>
        /// <param name="struwalkerEntity"></param>
        private void ApplyNutAttributes(
            Tekla.Structures.Model.BoltGroup teklaBoltGroup,
            Entity struwalkerEntity,
            ArrayList nutStringProperties,
            ArrayList nutDoubleProperties)
        {
            // This hashtable will contain string attribute.

            Hashtable reportStrings = new Hashtable();
            Hashtable reportDoubles = new Hashtable();

            // The nut property lists are passed in by the caller, so the available keys depend on
            // that list.
            bool reportStringsAvailable = teklaBoltGroup.GetStringReportProperties(
                nutStringProperties,
                ref reportStrings);

            bool reportDoublesAvailable = false;

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.NutWeightReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        WeightAttributeKey,
                        (Mass)(double)reportDoubles[TeklaAttributes.NutWeightReportKey]);
                }
            }

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.NutInnerDiameterReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        InnerDiameterKey,
                        (Length)(double)reportDoubles[TeklaAttributes.NutInnerDiameterReportKey]);
                }
            }

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.NutDiameterReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        ProfileDiameterAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.NutDiameterReportKey]);
                }
            }

            if (reportStringsAvailable)
            {
                // The first nut name key wins, and the second name key is read only when the first
                // is missing. Name and profile always hold the same value.
                if (reportStrings.ContainsKey(TeklaAttributes.NutNameReportKey))
                {
                    struwalkerEntity.SetAttribute(NameAttributeKey, reportStrings[TeklaAttributes.NutNameReportKey]);

                    struwalkerEntity.SetAttribute(ProfileAttributeKey, reportStrings[TeklaAttributes.NutNameReportKey]);
                }
                else if (reportStrings.ContainsKey(TeklaAttributes.NutTwoNameReportKey))
                {
                    struwalkerEntity.SetAttribute(NameAttributeKey, reportStrings[TeklaAttributes.NutTwoNameReportKey]);

                    struwalkerEntity.SetAttribute(ProfileAttributeKey, reportStrings[TeklaAttributes.NutTwoNameReportKey]);
                }
            }

            if (reportStringsAvailable)
            {
                // The nut type also serves as the material, with the same order of fallback as the
                // name.
                if (reportStrings.ContainsKey(TeklaAttributes.NutTypeReportKey))
                {
                    struwalkerEntity.SetAttribute(MaterialAttributeKey, reportStrings[TeklaAttributes.NutTypeReportKey]);

                    struwalkerEntity.SetAttribute(NutTypeKey, reportStrings[TeklaAttributes.NutTypeReportKey]);
                }
                else if (reportStrings.ContainsKey(TeklaAttributes.NutTwoTypeReportKey))
                {
                    struwalkerEntity.SetAttribute(MaterialAttributeKey, reportStrings[TeklaAttributes.NutTwoTypeReportKey]);

                    struwalkerEntity.SetAttribute(NutTypeKey, reportStrings[TeklaAttributes.NutTwoTypeReportKey]);
                }
            }

            // Bolt set attributes.
            if (reportStringsAvailable)
            {
                // Nuts carry the assembly number of their bolt group, with the suffix removed.
                if (reportStrings.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
                {
                    // From here Bolt is equated with the Assembly position as of now.
                    // On General Terms these handiling is correct.
                    struwalkerEntity.SetAttribute(
                        AssemblyNumberAttributeKey,
                        RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                }
            }

            // Setting Bolt count.
            struwalkerEntity.SetAttribute(BoltCountKey, teklaBoltGroup.BoltPositions.Count);
        }

        /// <summary>
        /// Setting the attribute related to the washer
        /// </summary>
        /// <param name="teklaBoltGroup"></param>
        /// <param name="struwalkerEntity"></param>
        private void ApplyWasherAttributes(
            Tekla.Structures.Model.BoltGroup teklaBoltGroup,
            Entity struwalkerEntity,
            ArrayList washerStringProperties,
            ArrayList washerDoubleProperties)
        {
            // This hashtable will contain string attribute.

            Hashtable reportStrings = new Hashtable();
            Hashtable reportDoubles = new Hashtable();

            // The washer property lists are passed in by the caller.
            bool reportStringsAvailable = teklaBoltGroup.GetStringReportProperties(
                washerStringProperties,
                ref reportStrings);

            bool reportDoublesAvailable = false;

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.WasherWeightReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        WeightAttributeKey,
                        (Mass)(double)reportDoubles[TeklaAttributes.WasherWeightReportKey]);
                }
            }

            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.WasherInnerDiameterReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        InnerDiameterKey,
                        (Length)(double)reportDoubles[TeklaAttributes.WasherInnerDiameterReportKey]);
                }
            }


            if (reportDoublesAvailable)
            {
                if (reportDoubles.ContainsKey(TeklaAttributes.WasherDiameterReportKey))
                {
                    struwalkerEntity.SetAttribute(
                        ProfileDiameterAttributeKey,
                        (Length)(double)reportDoubles[TeklaAttributes.WasherDiameterReportKey]);
                }
            }

            if (reportStringsAvailable)
            {
                // Up to three washer name keys are tried in order, and only the first one present
                // is written, to both name and profile.
                if (reportStrings.ContainsKey(TeklaAttributes.WasherNameReportKey))
                {
                    struwalkerEntity.SetAttribute(NameAttributeKey, reportStrings[TeklaAttributes.WasherNameReportKey]);

                    struwalkerEntity.SetAttribute(ProfileAttributeKey, reportStrings[TeklaAttributes.WasherNameReportKey]);
                }
                else if (reportStrings.ContainsKey(TeklaAttributes.WasherTwoNameReportKey))
                {
                    struwalkerEntity.SetAttribute(NameAttributeKey, reportStrings[TeklaAttributes.WasherTwoNameReportKey]);

                    struwalkerEntity.SetAttribute(ProfileAttributeKey, reportStrings[TeklaAttributes.WasherTwoNameReportKey]);
                }
                else if (reportStrings.ContainsKey(TeklaAttributes.WasherThreeNameReportKey))
                {
                    struwalkerEntity.SetAttribute(NameAttributeKey, reportStrings[TeklaAttributes.WasherThreeNameReportKey]);

                    struwalkerEntity.SetAttribute(ProfileAttributeKey, reportStrings[TeklaAttributes.WasherThreeNameReportKey]);
                }
            }

            if (reportStringsAvailable)
            {
                // The washer type fills both the material and the washer type, using the same
                // three-step fallback.
                if (reportStrings.ContainsKey(TeklaAttributes.WasherTypeReportKey))
                {
                    struwalkerEntity.SetAttribute(MaterialAttributeKey, reportStrings[TeklaAttributes.WasherTypeReportKey]);

                    struwalkerEntity.SetAttribute(WasherTypeKey, reportStrings[TeklaAttributes.WasherTypeReportKey]);
                }
                else if (reportStrings.ContainsKey(TeklaAttributes.WasherTwoTypeReportKey))
                {
                    struwalkerEntity.SetAttribute(MaterialAttributeKey, reportStrings[TeklaAttributes.WasherTwoTypeReportKey]);

                    struwalkerEntity.SetAttribute(WasherTypeKey, reportStrings[TeklaAttributes.WasherTwoTypeReportKey]);
                }
                else if (reportStrings.ContainsKey(TeklaAttributes.WasherThreeTypeReportKey))
                {
                    struwalkerEntity.SetAttribute(MaterialAttributeKey, reportStrings[TeklaAttributes.WasherThreeTypeReportKey]);

                    struwalkerEntity.SetAttribute(WasherTypeKey, reportStrings[TeklaAttributes.WasherThreeTypeReportKey]);
                }
            }

            // Bolt set attributes.
            if (reportStringsAvailable)
            {
                // Washers carry the assembly number of their bolt group, with the suffix removed.
                if (reportStrings.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
                {
                    // From here Bolt is equated with the Assembly position as of now.
                    // On General Terms these handiling is correct.
                    struwalkerEntity.SetAttribute(
                        AssemblyNumberAttributeKey,
                        RemoveOutOfDateMarkSuffix(reportStrings[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                }
            }

            // Setting Bolt count.
            struwalkerEntity.SetAttribute(BoltCountKey, teklaBoltGroup.BoltPositions.Count);
        } 
		#endregion

		#region     CalculateHoleAreaVolumes

        /// <summary>
        /// Calculate the hole area and volume
        /// </summary>
        /// <param name="teklaModel"></param>
        /// <param name="teklaPart"></param>
        /// <param name="totalArea"></param>
        /// <param name="totalVolume"></param>
        private void CalculateHoleAreaVolumes(
            Tekla.Structures.Model.Model teklaModel,
            Tekla.Structures.Model.Part teklaPart, 
            out double totalArea, 
            out double totalVolume)
        {
            totalArea = 0;
            totalVolume = 0;

            // The plane is captured before any bolt is processed, because the loop below changes
            // it.
            TransformationPlane currentTransformationPlane = teklaModel.GetWorkPlaneHandler().GetCurrentTransformationPlane();
            double singleHoleArea = 0;
            double singleHoleVolume = 0;

            ModelObjectEnumerator bolts = teklaPart.GetBolts();

            foreach (BoltGroup bolt in bolts)
            {
                // A null entry in the enumerator is skipped and adds nothing to either total.
                if (bolt != null)
                {
                    // These are reset on every pass so a bolt group never inherits the values of
                    // the previous one.
                    singleHoleArea = 0;
                    singleHoleVolume = 0;

                    // The hole count and the per-hole values may move the work plane, so it is
                    // restored after each, before the next one reads the bolt's coordinates.
                    int numberOfBoltHoles = this.NumberOfBoltHoles(teklaModel, teklaPart, bolt);
                    teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentTransformationPlane);

                    this.CalculateSingleHoleAreaVolume(
                        teklaModel,
                        bolt,
                        teklaPart,
                        out singleHoleArea,
                        out singleHoleVolume);
                    teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentTransformationPlane);

                    // Each group adds its per-hole values times its hole count. For example, 4
                    // holes of area 69.12 add 276.48.
                    totalArea += singleHoleArea * numberOfBoltHoles;
                    totalVolume += singleHoleVolume * numberOfBoltHoles;
                }
            }

            // The special-profile hole count moves the work plane onto each bolt group, so the
            // plane saved at the start must be restored here, after the loop, or later coordinates
            // are read in the bolt's system.
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentTransformationPlane);
        }

        /// <summary>
        /// Gets the number of holes per bolt group.
        /// </summary>
        /// <param name="teklaModel">Tekla model.</param>
        /// <param name="teklaPart">Tekla part.</param>
        /// <param name="bolt">Bolt group corresponding to the relevant part.</param>
        /// <returns>No. of holes for the the entire bolt group.</returns>
        private int NumberOfBoltHoles(
            Tekla.Structures.Model.Model teklaModel,
            Tekla.Structures.Model.Part teklaPart,
            Tekla.Structures.Model.BoltGroup bolt)
        {
            int numberOfHoles = 0;
            string profileType = string.Empty;
            // When PROFILE_TYPE is not reported, the type stays empty and the part is treated as a
            // special profile.
            teklaPart.GetReportProperty("PROFILE_TYPE", ref profileType);

            // All three profile classes are handled, and 0 remains only if a new class is added
            // without a case here.
            switch (IdentifyPartType(profileType))
            {
                case ProfileTypes.Plate:
                    // A plate is cut once per bolt position, so the hole count equals the number
                    // of positions.
                    numberOfHoles = bolt.BoltPositions.Count;
                    break;
                case ProfileTypes.ProfileWithWebAndFlanges:
                    numberOfHoles = CalculateHoleCountForProfileWithFlanges(teklaPart, bolt);
                    break;
                case ProfileTypes.SpecialProfiles:
                    numberOfHoles = CalculateHoleCountForSpecialProfiles(teklaModel, teklaPart, bolt);
                    break;
            }

            return numberOfHoles;
        }

        /// <summary>
        /// Identifies the type of part on the basis of profile type
        /// </summary>
        /// <param name="profileType"></param>
        /// <returns></returns>
        private static ProfileTypes IdentifyPartType(string profileType)
        {
            // Only the exact single-letter codes I, T and U count as web-and-flange profiles, and
            // the match is case-sensitive.
            string[] profileTypes = new[] { "I", "T", "U" };

            if (profileTypes.Contains(profileType))
            {
                return ProfileTypes.ProfileWithWebAndFlanges;
            }

            // Codes B and L are handled as plates for the hole count, and every other code,
            // including an empty one, falls through to special profiles.
            if (profileType == "B" || profileType == "L")
            {
                return ProfileTypes.Plate;
            }

            return ProfileTypes.SpecialProfiles;
        }

        /// <summary>
        /// Calculates the hole count for profiles which have web and flanges like IPE etc.
        /// </summary>
        /// <param name="teklaPart"></param>
        /// <param name="bolt"></param>
        /// <returns></returns>
        private static int CalculateHoleCountForProfileWithFlanges(Tekla.Structures.Model.Part teklaPart, Tekla.Structures.Model.BoltGroup bolt)
        {
            Tekla.Structures.Geometry3d.CoordinateSystem boltGroupCoOrd = bolt.GetCoordinateSystem();
            Tekla.Structures.Geometry3d.CoordinateSystem partCoOrd = teklaPart.GetCoordinateSystem();

            // Half the cut length is used so the test segment runs from −half to +half around the
            // bolt group origin.
            double boltCutLength = bolt.CutLength / 2;
            double profileHeight = 0;
            teklaPart.GetReportProperty("HEIGHT", ref profileHeight);
            // The profile height is halved to measure from the profile centre line. A 300 mm
            // profile gives 150.
            profileHeight = profileHeight / 2;
            double flangeThickness = 0;
            teklaPart.GetReportProperty("PROFILE.FLANGE_THICKNESS", ref flangeThickness);

            // A flange thickness of zero means the profile reports none, so the plate thickness is
            // used instead.
            if (flangeThickness == 0)
            {
                teklaPart.GetReportProperty("PROFILE.PLATE_THICKNESS", ref flangeThickness);
            }

            // Finding direction.
            Vector boltDirection = Vector.Cross(boltGroupCoOrd.AxisX, boltGroupCoOrd.AxisY);

            // The bolt axis is the Z direction of the bolt group, made as the cross product of its
            // X and Y axes.
            Line boltLine = new Line(boltGroupCoOrd.Origin, boltGroupCoOrd.Origin + boltDirection);

            // Projecting the part origin onto the bolt axis gives the point where the profile
            // centre meets the bolt line.
            Point pointOnBoltLine = Projection.PointToLine(partCoOrd.Origin, boltLine);

            Line directionLine = new Line(boltGroupCoOrd.Origin, pointOnBoltLine);

            // This vector points from the bolt origin toward the profile centre along the bolt
            // axis, and it is normalized before it is scaled.
            Vector profileDirection = directionLine.Direction;

            profileDirection.Normalize();

            Point cutSegmentStart = new Point(boltGroupCoOrd.Origin) + (boltCutLength * profileDirection);
            Point cutSegmentEnd = new Point(boltGroupCoOrd.Origin) - (boltCutLength * profileDirection);

            LineSegment lineSegment = new LineSegment(cutSegmentStart, cutSegmentEnd);

            // This is the distance from the centre to the inner face of each flange. For a height
            // of 300 and a flange of 10.7, it is 150 − 10.7 = 139.3.
            double differenceLength = profileHeight - flangeThickness;

            Point innerFlangeFacePoint1 = new Point(pointOnBoltLine) + (differenceLength * profileDirection);
            Point innerFlangeFacePoint2 = new Point(pointOnBoltLine) - (differenceLength * profileDirection);

            // A distance of zero means the test point lies on the bolt's cut segment.
            double distance1 = Distance.PointToLineSegment(innerFlangeFacePoint1, lineSegment);
            double distance2 = Distance.PointToLineSegment(innerFlangeFacePoint2, lineSegment);

            // Both inner flange faces must lie within the cut length, which means the bolt passes
            // through both flanges and the web is not counted.
            bool passesThroughBothFlanges = (distance1 == 0) && (distance2 == 0);

            if (!passesThroughBothFlanges) 
            {
                // Otherwise each position is counted once.
                return bolt.BoltPositions.Count;
            }

            // A bolt through both flanges makes two holes per position, so 4 positions give 8
            // holes.
            return bolt.BoltPositions.Count * 2;
        }
        
        /// <summary>
        /// Calculates the hole count for special profiles.
        /// </summary>
        /// <param name="teklaModel"></param>
        /// <param name="teklaPart"></param>
        /// <param name="bolt"></param>
        /// <returns></returns>
        private static int CalculateHoleCountForSpecialProfiles(
            Tekla.Structures.Model.Model teklaModel,
            Tekla.Structures.Model.Part teklaPart,
            Tekla.Structures.Model.BoltGroup bolt)
        {
            // create a list to save hole depth
            List<double> boltHoleDepths = new List<double>();

            // The work plane is set to the bolt group's system so that Z follows the bolt axis,
            // which the insert vector below relies on. The caller restores the previous plane.
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(
                new TransformationPlane(bolt.GetCoordinateSystem())); //set work plane as plane of current bolt Group

            // The part and the bolt are selected before their geometry is used, so the solid and
            // the positions reflect the model's current data.
            teklaPart.Select();
            //get real geometry solid of part
            Solid solid = teklaPart.GetSolid();
            bolt.Select();
            //set a virtual LineSegment based on length of bolt
            Vector insertLine = new Vector(0, 0, bolt.CutLength);

            foreach (Point boltPoint in bolt.BoltPositions)
            {
                // The segment is centred on each bolt position and is as long as the cut length.
                Point segmentStart = boltPoint - 0.5 * insertLine;
                Point segmentEnd = boltPoint + 0.5 * insertLine;

                // The intersections come back as entry and exit points of the solid along the bolt
                // line.
                ArrayList points = solid.Intersect(segmentStart, segmentEnd);

                // An odd count skips this position; the positions after it are still counted.
                if (points.Count % 2 != 0)// point count should always be even
                {
                    continue;
                }

                // Each entry and exit pair is one hole, so a bolt passing through two separate
                // walls of the part adds two holes.
                for (int j = 0; j < points.Count; j += 2)
                {
                    boltHoleDepths.Add(Distance.PointToPoint(points[j] as Point, points[j + 1] as Point));
                }
            }

            // The result is the number of pairs found, and the depths themselves are not used
            // here.
            return boltHoleDepths.Count;
        }
          
        /// <summary>
        /// Calculates the area and volume of single hole in a bolt.
        /// </summary>
        /// <param name="teklaModel"></param>
        /// <param name="bolt"></param>
        /// <param name="teklaPart"></param>
        /// <param name="area"></param>
        /// <param name="volume"></param>
        private void CalculateSingleHoleAreaVolume(
            Tekla.Structures.Model.Model teklaModel,
            Tekla.Structures.Model.BoltGroup bolt,
            Tekla.Structures.Model.Part teklaPart,
            out double area,
            out double volume)
        {
            // Slotted parts are keyed by part identifier, so the lookup below matches on the
            // part's Identifier and not on its mark.
            Dictionary<Tekla.Structures.Identifier, int> slottedParts = GetPartsThatHaveSlots(bolt);
            double holeDiameter = 0;
            bolt.GetReportProperty("HOLE.DIAMETER", ref holeDiameter);
            // The hole height depends on the profile class, so plates and special profiles measure
            // it from the solid, and profiles with web and flanges use their own rule.
            double holeHeight = GetHoleHeight(teklaModel, teklaPart, bolt);

            // The squared radius: a 22 mm hole gives 121 and an area of about 380.13, a 21 mm
            // hole 110.25.
            double squaredRadius = Math.Pow(holeDiameter / 2, 2);
            area = Math.PI * squaredRadius;
            // The volume uses the cross-section before the area is reset below, so this line must stay
            // ahead of it.
            volume = area * holeHeight;

            // The area is reset to two hole cross-sections minus the bore wall area. For a 22 mm
            // hole 10 mm deep this is 2 × 380.13 − π × 22 × 10, about 760.27 − 691.15 = 69.12.
            area = area * 2 - (Math.PI * holeDiameter * holeHeight);

            // If this bolt group belongs to the slotted part, there will be a slight difference in the area and volume calculation
            if (slottedParts.ContainsKey(teklaPart.Identifier))
            {
                // For a slotted part both outputs are recomputed and replace the round-hole values
                // worked out above.
                this.SlottedBoltAreaVolume(bolt, slottedParts, teklaPart, holeHeight, holeDiameter, out area, out volume);
            }
        }

        /// <summary>
        /// Gets the hole height.
        /// </summary>
        /// <param name="teklaModel"></param>
        /// <param name="teklaPart"></param>
        /// <param name="bolt"></param>
        /// <returns></returns>
        private double GetHoleHeight(Tekla.Structures.Model.Model teklaModel, Tekla.Structures.Model.Part teklaPart, Tekla.Structures.Model.BoltGroup bolt)
        {
            double holeHeight = 0;
            string profileType = string.Empty;
            teklaPart.GetReportProperty("PROFILE_TYPE", ref profileType);

            // Plates have no case of their own and take the default path, so their height also
            // comes from the solid.
            switch (IdentifyPartType(profileType))
            {
                case ProfileTypes.ProfileWithWebAndFlanges:
                    holeHeight = HoleHeightForWebAndFlangeProfiles(teklaModel, teklaPart, bolt);
                    break;
                case ProfileTypes.SpecialProfiles:
                default:
                    holeHeight = HoleHeightForSpecialShapedParts(teklaModel, teklaPart, bolt);
                    break;
            }

            return holeHeight;
        }

        /// <summary>
        /// Calculates the hole height for special profiles based on Hole depth
        /// </summary>
        /// <param name="teklaModel"></param>
        /// <param name="teklaPart"></param>
        /// <param name="bolt"></param>
        /// <returns></returns>
        private double HoleHeightForSpecialShapedParts(Tekla.Structures.Model.Model teklaModel, Tekla.Structures.Model.Part teklaPart, Tekla.Structures.Model.BoltGroup bolt)
        {
            IEnumerable<double> depths = this.GetBoltHoleDepths(teklaModel, teklaPart, bolt).ToList();

            // When the bolt line never meets the part, the height is 0, which makes the volume 0
            // as well.
            if (depths.Count() > 0)
            {
                // Only the first depth is used, so every hole in the group is assumed to be as
                // deep as the first one.
                return depths.FirstOrDefault();
            }
            else
            {
                return 0;
            }
        } 
		#endregion
	}
}
