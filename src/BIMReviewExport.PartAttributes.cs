/*
 * Copies the properties of a Tekla Structures part onto a StruWalker entity for export to
 * BIMReview. ApplyAttributes reads the part's string, double and integer report properties in one
 * batch each, then sets identity, marks, dimensions, profile name, hole-adjusted area, volume and
 * weights, phase, beam geometry, position, lot and drawing dates, mostly only when the source
 * value is present. It shares class state: PositionEntityMap groups entities by part position,
 * mPlateDimensionProfileMap remembers plate profile names by dimensions across calls, and option
 * fields control plate prefixes, US-style names and inch marks. Order matters inside
 * ApplyAttributes, because a profile attribute set by the plate branch makes the later general
 * profile conversion skip. ApplyProfileAttributes writes cross-section details chosen by the shape
 * of a StruWalker Profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using System.Windows.Forms;
using AC.Applications.StruWalker;
using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Profiles;
using AC.Shared.Configuration;
using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.UILogic;
using AC.Shared.Utility;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Int32 = System.Int32;
using String = System.String;
using Tekla.Structures.Geometry3d;
using Assembly = AC.Applications.StruWalker.Controls.Assembly;
using Profile = AC.Applications.StruWalker.Controls.Profiles.Profile;

namespace BIMReview
{
	/// <summary>
	/// Export model to BIMReview
	/// </summary>
	internal sealed partial class BIMReviewExport
	{
		/// <summary>
		/// Apply attributes from Tekla Structures part to struWalker entity
		/// </summary>
		/// <param name="teklaPart">Tekla structures part</param>
		/// <param name="struwalkerEntity">AC Struwalker Entity</param>
		/// <param name="struwalkerAssembly">Assembly of AC Struwalker Entity</param>
		/// <param name="teklaModel">The current Tekla structur model</param>
		private void ApplyAttributes(Part teklaPart, Entity struwalkerEntity, Assembly struwalkerAssembly, Tekla.Structures.Model.Model teklaModel)
		{
			//Extract common report properties
			Hashtable stringReportProperties = new Hashtable();
			Hashtable doubleReportProperties = new Hashtable();
			Hashtable intReportProperties = new Hashtable();
			// Each call fills its Hashtable with the requested keys and returns a flag; every
			// later read tests that flag and ContainsKey, so a property that is not reported
			// leaves its attribute unset instead of throwing.
			bool hasStringReportProperties = teklaPart.GetStringReportProperties(TeklaAttributes.PartStringReportProperties, ref stringReportProperties);
			bool hasDoubleReportProperties = teklaPart.GetDoubleReportProperties(TeklaAttributes.PartDoubleReportProperties, ref doubleReportProperties);
			bool hasIntReportProperties = teklaPart.GetIntegerReportProperties(TeklaAttributes.PartIntegerReportProperties, ref intReportProperties);

			//Unique identifier
			if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.GuidReportKey))
			{
				// The GUID report property feeds both the unique identifier attribute and the
				// instance ID, so neither is set when the GUID is not reported.
				struwalkerEntity.SetAttribute<string>(UniqueIdentifierAttributeKey, stringReportProperties[TeklaAttributes.GuidReportKey].ToString());
				struwalkerEntity.SetInstanceID(stringReportProperties[TeklaAttributes.GuidReportKey].ToString());
			}

			//Identifier
			struwalkerEntity.SetAttribute(IdentifierAttributeKey, teklaPart.Identifier.ID);

			//Assembly position
			if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
			{
				//Assembly number
				struwalkerEntity.SetAttribute(AssemblyNumberAttributeKey, stringReportProperties[TeklaAttributes.AssemblyPositionReportKey]);
			}

			//Preliminary assembly mark
			string preliminaryAssemblyMark = null;
			// This writes under PreliminaryMarkAttributeKey, the same key the part's preliminary
			// mark uses below, so when both user properties exist the part value is the one kept.
			if (teklaPart.GetUserProperty(TeklaAttributes.PrelimAssemblyMarkUserPropertyKey, ref preliminaryAssemblyMark))
			{
				struwalkerEntity.SetAttribute(PreliminaryMarkAttributeKey, preliminaryAssemblyMark);
			}

			//Part position
			if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.PartPositionReportKey))
			{
				//Part number
				struwalkerEntity.SetAttribute(PartNumberAttributeKey, stringReportProperties[TeklaAttributes.PartPositionReportKey]);

				//Struwalker Mark
				struwalkerEntity.SetAttribute(MarkAttributeKey, stringReportProperties[TeklaAttributes.PartPositionReportKey]);

				// Entities that share a part position string are collected under it: the first one
				// creates the list and each later one appends, so the map ends up holding every
				// entity per position.
				if (PositionEntityMap.ContainsKey(stringReportProperties[TeklaAttributes.PartPositionReportKey].ToString()))
				{
					PositionEntityMap[stringReportProperties[TeklaAttributes.PartPositionReportKey].ToString()].Add(struwalkerEntity);
				}
				else
				{
					PositionEntityMap.Add(stringReportProperties[TeklaAttributes.PartPositionReportKey].ToString(), new List<Entity> { struwalkerEntity });
				}
			}

			//Preliminary mark
			string preliminaryMark = null;
			if (teklaPart.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref preliminaryMark))
			{
				struwalkerEntity.SetAttribute(PreliminaryMarkAttributeKey, preliminaryMark);
			}

			//Name
			struwalkerEntity.SetAttribute(NameAttributeKey, teklaPart.Name);

			//Class
			struwalkerEntity.SetAttribute(ClassAttributeKey, teklaPart.Class);

			//Finish
			struwalkerEntity.SetAttribute(FinishAttributeKey, teklaPart.Finish);

			//Material
			struwalkerEntity.SetAttribute(MaterialAttributeKey, teklaPart.Material.MaterialString);

			//Camber
			struwalkerEntity.SetAttribute(CamberingAttributeKey, teklaPart.DeformingData.Cambering);

			//Length
			double partLength = double.NaN;
			// Length, width and height stay NaN when not reported; the plate lookup below tests
			// for NaN to skip dimension matching entirely.
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.LengthReportKey))
			{
				partLength = (double)doubleReportProperties[TeklaAttributes.LengthReportKey];
				struwalkerEntity.SetAttribute(LengthAttributeKey,
					(Length)(double)doubleReportProperties[TeklaAttributes.LengthReportKey]);
			}

			//Width
			double partWidth = double.NaN;
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.WidthReportKey))
			{
				partWidth = (double)doubleReportProperties[TeklaAttributes.WidthReportKey];
				struwalkerEntity.SetAttribute(WidthAttributeKey,
					(Length)(double)doubleReportProperties[TeklaAttributes.WidthReportKey]);
			}

			//Heighth
			double partHeight = double.NaN;
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.HeightReportKey))
			{
				partHeight = (double)doubleReportProperties[TeklaAttributes.HeightReportKey];
				struwalkerEntity.SetAttribute(HeightAttributeKey,
					(Length)(double)doubleReportProperties[TeklaAttributes.HeightReportKey]);
			}

			//Profile
			string profileString = teklaPart.Profile.ProfileString;
			// A profile reported as a string report property overrides the part's own
			// ProfileString.
			if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.ProfilePropertyKey))
			{
				profileString = stringReportProperties[TeklaAttributes.ProfilePropertyKey].ToString();
			}

			//Plate profiles
			if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.ProfileType)
				&& stringReportProperties[TeklaAttributes.ProfileType].ToString() == "B")
			{
				//Find in dictionary for generated US names
				bool profileNameFound = false;
				// For plates (profile type "B") the three dimensions are matched against each
				// cached key in any order: every key item that equals a remaining dimension
				// removes it, and the list is rebuilt for each key. For example, a part of 6, 200,
				// 1000 against key (200, 1000, 6) empties the list. Comparisons are exact double
				// equality.
				if (!double.IsNaN(partLength) && !double.IsNaN(partWidth) && !double.IsNaN(partHeight))
				{
					foreach (KeyValuePair<Tuple<double, double, double>, string> dimensionProfileItem in mPlateDimensionProfileMap)
					{
						List<double> plateDimension = new List<double> { partLength, partWidth, partHeight };
						if (plateDimension.Contains(dimensionProfileItem.Key.Item1))
						{
							plateDimension.Remove(dimensionProfileItem.Key.Item1);
						}
						if (plateDimension.Contains(dimensionProfileItem.Key.Item2))
						{
							plateDimension.Remove(dimensionProfileItem.Key.Item2);
						}
						if (plateDimension.Contains(dimensionProfileItem.Key.Item3))
						{
							plateDimension.Remove(dimensionProfileItem.Key.Item3);
						}

						// An empty list means all three dimensions matched, so the cached name
						// replaces profileString and the first matching key wins.
						if (plateDimension.Count == 0)
						{
							//Found and set name from dictionary
							profileString = dimensionProfileItem.Value;
							profileNameFound = true;
							break;
						}
					}
				}

				//Save generated US name
				if (!profileNameFound && !double.IsNaN(partLength) && !double.IsNaN(partWidth) && !double.IsNaN(partHeight))
				{
					// Without a match, the current name is cached under the dimensions in length,
					// width, height order, so later plates with the same dimensions in any order
					// get this first plate's name. An exactly equal key cannot reach this Add,
					// since it would have matched above.
					mPlateDimensionProfileMap.Add(Tuple.Create(partLength, partWidth, partHeight), profileString);
				}

				// Prefix rewriting needs US-style naming or a configured new prefix, plus at least
				// one known plate prefix and a reported width.
				if (mExportUSStylePlateProfiles || !string.IsNullOrWhiteSpace(mNewPlatePrefix))
				{
					if (mPlateProfilePrefixes.Count > 0
						&& hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.WidthReportKey))
					{
						//Find first matching prefix, shortest first
						string foundPrefix = string.Empty;
                        string newPrefix = string.Empty;
						// Prefixes are tried shortest first, so with "PL" and "PLT" a name "PLT20"
						// matches "PL". foundPrefix keeps the match and newPrefix becomes either
						// the configured new prefix or the match itself; with no match newPrefix
						// stays empty and no profile attribute is set here.
						foreach (string platePrefix in mPlateProfilePrefixes.OrderBy(prefix => prefix.Length))
						{
							if (profileString.StartsWith(platePrefix))
							{
								foundPrefix = platePrefix;
								if (string.IsNullOrWhiteSpace(mNewPlatePrefix))
								{
                                    newPrefix = platePrefix;
                                    break;
								}
                                else
                                {
                                    newPrefix = mNewPlatePrefix;
                                    break;
                                }
							}
						}

                        if (!string.IsNullOrWhiteSpace(newPrefix))
                        {
						    string plateProfileName = newPrefix;
						    // US style builds the name from the prefix and the width alone;
						    // otherwise the prefix is swapped inside the existing profile string.
						    if (mExportUSStylePlateProfiles)
						    {
							    Length plateWidth = (Length)(double)doubleReportProperties[TeklaAttributes.WidthReportKey];
							    if (struwalkerEntity.ParentModel.ParentDocument.Units == UnitsOfMeasurement.Metric)
							    {
								    // Metric documents get the width in millimetres with one
								    // decimal, e.g. prefix "PL" and width 12 give "PL12.0".
								    plateProfileName += plateWidth.Millimeters.ToString("#0.0");
							    }
							    else
							    {
                                    bool negative = false;
                                    int feet = 0;
                                    int inches = 0;
                                    int numerator = 0;
                                    int denominator = 16;

								    string imperialProfileSize = string.Empty;
                                    // The width is split into feet, whole inches and sixteenths,
                                    // and feet are folded into inches so the name never shows
                                    // feet, e.g. 1'-2 3/8" gives feet 1, inches 2, numerator 6,
                                    // then inches 14.
                                    plateWidth.GetFeetAndInches(out negative, out feet, out inches, out numerator, denominator);
                                    if (feet > 0)
								    {
                                        inches += (feet * 12);
								    }
                                    
                                    // Whole inches are followed by an inch mark when there is no
                                    // fraction, otherwise by a space before the fraction.
                                    if (inches != 0)
                                    {                                        
									    imperialProfileSize += inches.ToString();
									    imperialProfileSize += numerator == 0 ? "\"" : " ";
                                    }

                                    if (numerator != 0)
                                    {                                        
                                        imperialProfileSize += (feet != 0 && inches == 0) ? "0 " : string.Empty;
                                        // The fraction is reduced by its greatest common divisor:
                                        // 6/16 has divisor 2 and becomes 3/8, so the example above
                                        // gives "PL14 3/8\"", and half an inch (8/16) gives
                                        // "PL1/2\"".
                                        int gcd = GetGCD(numerator, denominator);
                                        if (gcd > 1)
                                        {
                                            numerator = numerator / gcd;
                                            denominator = denominator / gcd;
                                        }

									    imperialProfileSize += numerator.ToString() + "/" + denominator.ToString() + "\"";
                                    }

                                    plateProfileName += imperialProfileSize;
                                    // With inch marks turned off every double quote is removed,
                                    // e.g. "PL14 3/8".
                                    if (!mShowInchMarkInProfileActive)
                                    {
                                        plateProfileName = plateProfileName.Replace("\"", string.Empty);
                                    }
							    }
						    }
						    else
						    {
							    // Replace swaps every occurrence of the found prefix in the
							    // string, not only the leading one.
							    plateProfileName = profileString.Replace(foundPrefix, newPrefix);
						    }
						    // Setting the profile attribute here makes the conversion block below
						    // skip this entity.
						    struwalkerEntity.SetAttribute(ProfileAttributeKey, plateProfileName);
                        }
                    }
				}
			}

			//Profile in current units
            object profileName = null;
            string strProfileConvert = null;
            // Runs only when no profile attribute has been set yet, so plate names built above are
            // kept as they are.
            if (!struwalkerEntity.GetAttribute(ProfileAttributeKey, out profileName))
			{
				try
				{
                    //Convert Imperial profiles
					string desktopUnit = null;
					// Conversion to current units happens only when the XS_IMPERIAL advanced
					// option reads "true" in any letter case and inch marks are shown; otherwise
					// the profile string is used unchanged.
					Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_IMPERIAL", ref desktopUnit);
					if (!String.IsNullOrEmpty(desktopUnit) && desktopUnit.ToLower() == "true" && mShowInchMarkInProfileActive)
					{
						ProfileConversion.ConvertToCurrentUnits(profileString, ref strProfileConvert);
					}
					else
					{
						strProfileConvert = profileString;
					}

                    // If the conversion leaves the string null, no profile attribute is written on
                    // this path.
                    if (strProfileConvert != null)
                    {
                        if (mReplaceInvalidProfileChars)
                        {
                            strProfileConvert = SubstituteInvalidCharacters(strProfileConvert);
                        }
                        struwalkerEntity.SetAttribute(ProfileAttributeKey, strProfileConvert);
                    }
				}
				catch (Exception)
				{
                    // Any exception while reading the option or converting falls back to the
                    // unconverted profile string, with the same character substitution when
                    // enabled.
                    if (mReplaceInvalidProfileChars)
                    {
                        profileString = SubstituteInvalidCharacters(profileString);
                    }
					struwalkerEntity.SetAttribute(ProfileAttributeKey, profileString);
				}
			}

			//Profile properties
			LibraryProfileItem partProfile = new LibraryProfileItem();
			// The catalog lookup uses the converted string when this path ran; otherwise,
			// including for plates renamed above, it uses the part's own ProfileString rather than
			// the report-property override.
			partProfile.Select(strProfileConvert ?? teklaPart.Profile.ProfileString);

			string profileItemTypeName = partProfile.ProfileItemType.ToString();
			// Only the text after the first underscore of the type name is kept, e.g. "A_B" gives
			// "B"; with no underscore IndexOf returns -1 and the whole name is kept.
			struwalkerEntity.SetAttribute<string>(ProfileTypeAttributeKey, profileItemTypeName.Substring(profileItemTypeName.IndexOf('_') + 1));

			//Poly beam
			if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.IsPolyBeamPropertyKey))
			{
				// An integer value of 1 maps to true; any other value maps to false.
				struwalkerEntity.SetAttribute(PolyBeamAttributeKey, (int)intReportProperties[TeklaAttributes.IsPolyBeamPropertyKey] == 1);
			}

			//Gross length
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.GrossLengthReportKey))
			{
				struwalkerEntity.SetAttribute(GrossLengthAttributeKey, (Length)(double)doubleReportProperties[TeklaAttributes.GrossLengthReportKey]);
			}

			//Radius			
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.RadiusReportKey))
			{
				struwalkerEntity.SetAttribute(RadiusAttributeKey, (Length)(double)doubleReportProperties[TeklaAttributes.RadiusReportKey]);
			}

			double holeArea = 0.0;
			double holeVolume = 0.0;
			// Hole area and volume for the part are computed here and subtracted from the reported
			// area and volume below.
			CalculateHoleAreaVolumes(teklaModel, teklaPart, out holeArea, out holeVolume);

			//Holes area
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.AreaReportKey))
			{
				double area = (double)doubleReportProperties[TeklaAttributes.AreaReportKey];
				struwalkerEntity.SetAttribute(AreaAttributeKey, (Area)(area - holeArea));
			}

			//Holes volume
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.VolumeReportKey))
			{
                double volume = (double)doubleReportProperties[TeklaAttributes.VolumeReportKey];
                struwalkerEntity.SetAttribute(VolumeAttributeKey, (Volume)(volume - holeVolume));
			}

			//Density
			double density = 0;
			// Plate density is preferred over profile density; if double properties were read but
			// neither density is present, 0 is still written.
			if (hasDoubleReportProperties)
			{
				if (doubleReportProperties.ContainsKey(TeklaAttributes.PlateDensity))
				{
					density = (double)doubleReportProperties[TeklaAttributes.PlateDensity];
				}
				else if (doubleReportProperties.ContainsKey(TeklaAttributes.ProfileDensity))
				{
					density = (double)doubleReportProperties[TeklaAttributes.ProfileDensity];
				}
				struwalkerEntity.SetAttribute(DensityAttributeKey, density);
			}

			// Divides by 10^9, the cubic-millimetre to cubic-metre factor, so density times this
			// value is the mass removed by holes.
			double holeCubedMeters = holeVolume / 1000000000;
			//Weight
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.WeightReportKey))
			{
				// Only plates get the hole deduction on weight, and only with a positive density:
				// density 7850 and hole volume 1,000,000 give 0.001 and remove 7.85. Other
				// profiles keep the reported weight.
				if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.ProfileType)
					&& stringReportProperties[TeklaAttributes.ProfileType].ToString() == "B")
				{
					double weight = (double)doubleReportProperties[TeklaAttributes.WeightReportKey];
					if (density > 0)
					{
						weight = weight - (density * holeCubedMeters);
					}
					struwalkerEntity.SetAttribute(WeightAttributeKey,
						(Mass)weight);
				}
				else
				{
					struwalkerEntity.SetAttribute(WeightAttributeKey,
						(Mass)(double)doubleReportProperties[TeklaAttributes.WeightReportKey]);
				}
			}

			//Net weight
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.NetWeightReportKey))
			{
                double netWeight = (double)doubleReportProperties[TeklaAttributes.NetWeightReportKey];
                // Net weight gets the hole deduction for every part type when density is positive,
                // while gross weight below is left as reported.
                if (density > 0)
                {
                    netWeight = netWeight - (density * holeCubedMeters);
                }
				struwalkerEntity.SetAttribute(NetWeightAttributeKey, (Mass)netWeight);
			}

			//Gross weight
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.GrossWeightReportKey))
			{
				struwalkerEntity.SetAttribute(GrossWeightAttributeKey, (Mass)(double)doubleReportProperties[TeklaAttributes.GrossWeightReportKey]);
			}

			//Center of gravity
			if (hasDoubleReportProperties && doubleReportProperties.ContainsKey(TeklaAttributes.CogXReportKey) &&
				doubleReportProperties.ContainsKey(TeklaAttributes.CogYReportKey) &&
				doubleReportProperties.ContainsKey(TeklaAttributes.CogZReportKey))
			{
				// The centre of gravity is written only when all three coordinates are reported.
				double cogX = (double)doubleReportProperties[TeklaAttributes.CogXReportKey];
				double cogY = (double)doubleReportProperties[TeklaAttributes.CogYReportKey];
				double cogZ = (double)doubleReportProperties[TeklaAttributes.CogZReportKey];
				struwalkerEntity.SetAttribute(CentreOfGravityAttributeKey,
					new Vector3(cogX, cogY, cogZ));
			}

			//Phase
			Phase phase = new Phase();
			// Phase number and name go through the Attributes indexer with definitions looked up
			// by name, instead of SetAttribute.
			if (teklaPart.GetPhase(out phase))
			{
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] = phase.PhaseNumber;
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = phase.PhaseName;
			}

			// Only beams carry start and end points and offsets; other part types get none of
			// these attributes.
			if (teklaPart is Beam)
			{
				//Start and End Point
				Beam beam = teklaPart as Beam;
				struwalkerEntity.SetAttribute(StartPointAttributeKey, new Vector3(beam.StartPoint.X, beam.StartPoint.Y, beam.StartPoint.Z));
				struwalkerEntity.SetAttribute(EndPointAttributeKey, new Vector3(beam.EndPoint.X, beam.EndPoint.Y, beam.EndPoint.Z));
				struwalkerEntity.SetAttribute(StartOffsetAttributeKey, new Vector3(
					beam.StartPointOffset.Dx,
					beam.StartPointOffset.Dy,
					beam.StartPointOffset.Dz));

				struwalkerEntity.SetAttribute(EndOffsetAttributeKey, new Vector3(
					beam.EndPointOffset.Dx,
					beam.EndPointOffset.Dy,
					beam.EndPointOffset.Dz));
			}

			//Position
			struwalkerEntity.SetAttribute(DepthAttributeKey, teklaPart.Position.Depth.ToString());
			// Depth, plane and rotation enums are stored as their names, while their offsets are
			// stored as numbers.
			struwalkerEntity.SetAttribute(DepthOffsetAttributeKey, teklaPart.Position.DepthOffset);
			struwalkerEntity.SetAttribute(PlaneAttributeKey, teklaPart.Position.Plane.ToString());
			struwalkerEntity.SetAttribute(PlaneOffsetAttributeKey, teklaPart.Position.PlaneOffset);
			struwalkerEntity.SetAttribute(RotationAttributeKey, teklaPart.Position.Rotation.ToString());
			struwalkerEntity.SetAttribute(RotationOffsetAttributeKey, teklaPart.Position.RotationOffset);

			//Lot
			if (struwalkerAssembly == null)
			{
				//Lot number
				if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.LotNumberReportKey))
				{
					// A part without an assembly takes its lot from its own report properties;
					// with an assembly, lot number and name are copied from the assembly's
					// attributes so the part matches it.
					struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = intReportProperties[TeklaAttributes.LotNumberReportKey];
				}

				//Lot name
				if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.LotNameReportKey))
				{
					struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = stringReportProperties[TeklaAttributes.LotNameReportKey];
				}
			}
			else
			{
				//Lot number
				int lotNumber = 0;
				if (struwalkerAssembly.GetAttribute<int>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey), out lotNumber))
				{
					struwalkerEntity.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = lotNumber;
				}

				//Lot name
				string lotName = null;
				if (struwalkerAssembly.GetAttribute<string>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey), out lotName))
				{
					struwalkerEntity.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = lotName;
				}
			}

			//Drawing Revision Number
			if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.DrawingRevisionNumberReportKey))
			{
				// Drawing revision values are copied as reported, without type conversion.
				struwalkerEntity.SetAttribute(DrawingRevisionNumberAttributeKey, intReportProperties[TeklaAttributes.DrawingRevisionNumberReportKey]);
			}

			//Drawing Revision
			if (hasStringReportProperties && stringReportProperties.ContainsKey(TeklaAttributes.DrawingRevisionReportKey))
			{
				struwalkerEntity.SetAttribute(DrawingRevisionAttributeKey, stringReportProperties[TeklaAttributes.DrawingRevisionReportKey]);
			}

			//Drawing Revision Date
			if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.DrawingRevisionDateReportKey))
			{
				// Drawing dates arrive as seconds added to UnixEpochTime, e.g. 86400 gives one day
				// after the epoch; the int cast limits the range to what an Int32 number of
				// seconds can hold.
				struwalkerEntity.SetAttribute(DrawingRevisionDateAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intReportProperties[TeklaAttributes.DrawingRevisionDateReportKey]));
			}

			//Drawing created date
			if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.DrawingCreateDateReportKey))
			{
				struwalkerEntity.SetAttribute(DrawingDateCreatedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intReportProperties[TeklaAttributes.DrawingCreateDateReportKey]));
			}

			//Drawing modified date
			if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.DrawingModifyDateReportKey))
			{
				struwalkerEntity.SetAttribute(DrawingDateModifiedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intReportProperties[TeklaAttributes.DrawingModifyDateReportKey]));
			}

			//Drawing issue date
			if (hasIntReportProperties && intReportProperties.ContainsKey(TeklaAttributes.DrawingIssueDateReportKey))
			{
				struwalkerEntity.SetAttribute(DrawingDateIssuedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intReportProperties[TeklaAttributes.DrawingIssueDateReportKey]));
			}
		}

		/// <summary>
		/// Applies profile attributes from tekla part to struwalker entity
		/// </summary>
		/// <param name="struwalkerEntity">AC Struwalker Entity</param>
		/// <param name="partProfile">Profile of the part</param>
		private void ApplyProfileAttributes(Entity struwalkerEntity, Profile partProfile)
		{
			// The shape selects which cross-section values are written; shapes without a case
			// write nothing. Thicknesses are wrapped as Length, while slopes and radii are written
			// as raw values.
			switch (partProfile.Shape)
			{
				case Profile.ShapeEnum.IShape:
					IProfile iProfileEndOne = partProfile as IProfile;
					struwalkerEntity.SetAttribute(ProfileFlangeSlopeAttributeKey, iProfileEndOne.FlangeSlope);
					struwalkerEntity.SetAttribute(ProfileFlangeThicknessOneAttributeKey,
						(Length)iProfileEndOne.FlangeThickness);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusOneAttributeKey, iProfileEndOne.FilletRadius);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusTwoAttributeKey, iProfileEndOne.FlangeEdgeRadius);
					struwalkerEntity.SetAttribute(ProfileWebThicknessAttributeKey,
						(Length)iProfileEndOne.WebThickness);

					break;

				case Profile.ShapeEnum.CHSShape:
					CHSProfile chsProfileEndOne = partProfile as CHSProfile;
					// The diameter is twice the outer radius, e.g. radius 50 gives 100.
					struwalkerEntity.SetAttribute(ProfileDiameterAttributeKey, (Length)(chsProfileEndOne.OuterRadius * 2));
					struwalkerEntity.SetAttribute(ProfileThicknessAttributeKey,
						(Length)chsProfileEndOne.Thickness);
					break;

				case Profile.ShapeEnum.RHSShape:
					RHSProfile rhsProfileEndOne = partProfile as RHSProfile;
					// RHS profiles map the inner fillet to radius one and the outer fillet to
					// radius two.
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusOneAttributeKey, rhsProfileEndOne.InnerFilletRadius);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusTwoAttributeKey, rhsProfileEndOne.OuterFilletRadius);
					struwalkerEntity.SetAttribute(ProfileThicknessAttributeKey,
						(Length)rhsProfileEndOne.Thickness);
					break;

				case Profile.ShapeEnum.LShape:
					LProfile lProfileEndOne = partProfile as LProfile;
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusOneAttributeKey, lProfileEndOne.FilletRadius);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusTwoAttributeKey, lProfileEndOne.EdgeRadius);
					// L profiles store their single thickness under the web thickness key.
					struwalkerEntity.SetAttribute(ProfileWebThicknessAttributeKey,
						(Length)lProfileEndOne.Thickness);
					break;

				case Profile.ShapeEnum.TShape:
					TProfile tProfileEndOne = partProfile as TProfile;
					struwalkerEntity.SetAttribute(ProfileFlangeSlopeAttributeKey, tProfileEndOne.FlangeSlope);
					struwalkerEntity.SetAttribute(ProfileFlangeThicknessOneAttributeKey,
						(Length)tProfileEndOne.FlangeThickness);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusOneAttributeKey, tProfileEndOne.FilletRadius);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusTwoAttributeKey, tProfileEndOne.FlangeEdgeRadius);
					struwalkerEntity.SetAttribute(ProfileWebThicknessAttributeKey,
						(Length)tProfileEndOne.WebThickness);
					break;

				case Profile.ShapeEnum.UShape:
					UProfile uProfileEndOne = partProfile as UProfile;
					struwalkerEntity.SetAttribute(ProfileFlangeSlopeAttributeKey, uProfileEndOne.FlangeSlope);
					struwalkerEntity.SetAttribute(ProfileFlangeThicknessOneAttributeKey,
						(Length)uProfileEndOne.FlangeThickness);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusOneAttributeKey, uProfileEndOne.FilletRadius);
					struwalkerEntity.SetAttribute(ProfileRoundingRadiusTwoAttributeKey, uProfileEndOne.EdgeRadius);
					struwalkerEntity.SetAttribute(ProfileWebThicknessAttributeKey,
						(Length)uProfileEndOne.WebThickness);
					break;
			}
		}
	}
}
