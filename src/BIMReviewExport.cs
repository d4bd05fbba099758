/*
 * Converts Tekla Structures parts, assemblies and welds into entities, assemblies and welds of a
 * StruWalkerModel. The Tekla object ID is the key of the mPartMap and mAssemblyMap caches, so an
 * object already converted is returned from the cache. ProcessPart and ProcessAssembly call each
 * other: a part pulls in its assembly, and the assembly pulls in its subassemblies, main part and
 * secondary parts, so converting one part converts its whole assembly tree. Each method stores its
 * result in the cache before recursing, which stops the recursion from looping back into the
 * object being built. ProcessWeld converts both welded parts first, maps the Tekla weld settings
 * through the static enum converters into a WeldInputData, and hangs the created weld under the
 * main part.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;

using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Profiles;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Applications.StruWalker.Controls.Welding.Standards;
using AC.Applications.StruWalker.Controls.Helpers;
using AC.Shared.Utility;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.Geometry.Factories;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Datatype;
using Tekla.Structures.Filtering;

using Assembly = AC.Applications.StruWalker.Controls.Assembly;
using Profile = AC.Applications.StruWalker.Controls.Profiles.Profile;
using Weld = AC.Applications.StruWalker.Controls.Welding.Weld;
using CoordinateSystem = AC.Shared.Geometry.CoordinateSystem;
using Point = Tekla.Structures.Geometry3d.Point;


namespace BIMReview
{
    sealed partial class BIMReviewExport
	{
		#region members
		/// <summary>
		/// Returns the cached entity for a part or builds one with its solid, bolt holes, colour,
		/// attributes, assembly membership, profile, drawings and, for concrete, reinforcement. A
		/// null part gives null. If no solid can be extracted, the result is null and nothing is
		/// cached, so the next call for the same part tries every solid type again.
		/// </summary>
		private Entity ProcessPart(Part teklaPart, StruWalkerModel struwalkerModel, Model teklaModel)
		{
			// add part to AC.Tools StruWalkerModel
			if (teklaPart != null)
			{
				Entity entity = null;
				// The lookup makes repeat calls return the same entity, including the call
				// ProcessAssembly makes back for this very part.
				if (!mPartMap.TryGetValue(teklaPart.Identifier.ID, out entity))
				{
					// attempt to get the solid of the part
					Solid.SolidCreationTypeEnum[] solidOrdering = 
						{
							Solid.SolidCreationTypeEnum.HIGH_ACCURACY,
							Solid.SolidCreationTypeEnum.NORMAL,
							Solid.SolidCreationTypeEnum.PLANECUTTED,
							Solid.SolidCreationTypeEnum.FITTED,
							Solid.SolidCreationTypeEnum.RAW
						};
					Solid teklaSolid = null;
					BrepSolid brepSolid = null;
					// Solid types are tried from the first listed to the last, and the first one
					// that ExtractSolid turns into a BrepSolid wins. teklaSolid keeps that same
					// solid for the hole calculation below.
					foreach (Solid.SolidCreationTypeEnum solidType in solidOrdering)
					{
						teklaSolid = teklaPart.GetSolid(solidType);
						brepSolid = this.ExtractSolid(teklaSolid);
						if (brepSolid != null)
						{
							break;
						}
					}

					if (brepSolid != null)
					{
						CoordinateSystem teklaPartCS = ConvertCoordinateSystem(teklaPart.GetCoordinateSystem());
						// The body is stored in part-local coordinates, and the part coordinate
						// system, as delta, is handed to hole processing and to the Entity as its
						// placement.
						brepSolid.TransformGlobalToLocal(teklaPartCS);
						Matrix4 delta = teklaPartCS;

						// extract bolt holes
						HoleGroupCollection holes = mBoltHoleManager.CalculateHoles(teklaPart, teklaSolid);
						// Holes are cut into the body only when the collection has no complex
						// holes; otherwise the body stays as extracted.
						if (!holes.ContainsComplex)
						{
							ProcessSolidHoles(brepSolid, delta, holes);
						}

						Body struWalkerBody = new Body(struwalkerModel, brepSolid, false);
						entity = new Entity(struwalkerModel, struWalkerBody, delta, GetClassColour(teklaPart.Class));
						// User attributes and report properties are copied only when the
						// configuration lists any.
						if(mUserAttributeLogic.UserAttributes.Count > 0)
						{
							mUserAttributeLogic.ApplyUserAttributes(teklaPart, entity, struwalkerModel);
						}
						if(mUserAttributeLogic.ReportProperties.Count > 0)
						{
							mUserAttributeLogic.ApplyReportProperties(teklaPart, entity, struwalkerModel);
						}
						struwalkerModel.AddEntity(entity);
						// The part is cached before its assembly is processed, because
						// ProcessAssembly calls ProcessPart for this part again and must hit the
						// cache instead of recursing.
						mPartMap.Add(teklaPart.Identifier.ID, entity);

						// Create assembly
						Assembly parentAssembly = null;
						Tekla.Structures.Model.Assembly teklaAssembly = teklaPart.GetAssembly();
						if (teklaAssembly != null)
						{
							parentAssembly = this.ProcessAssembly(teklaAssembly, struwalkerModel, teklaModel);
							// ProcessAssembly returns the cached assembly when it already exists,
							// so each part of an assembly joins it through its own ProcessPart
							// call.
							parentAssembly.AddEntity(entity);
						}

						// Runs before the profile lookup, which reads the profile value from
						// entity.Attributes under ProfileAttributeKey.
						this.ApplyAttributes(teklaPart, entity, parentAssembly, teklaModel);

						// Create profile data
						Profile profile = this.mProfileData.GetPartProfile(
							teklaPart,
							entity.Attributes[struwalkerModel.GetAttributeDefinition(ProfileAttributeKey)].ToString());
						if (profile != null)
						{
							this.ApplyProfileAttributes(entity, profile);
							struwalkerModel.AddProfile(profile);
						}

						#region Part Drawing & Reinforcement
						bool isConcrete = false;
						// The whole material catalog is scanned without stopping, so isConcrete
						// reflects the last entry whose name equals the part's material. With no
						// match, the part counts as non-concrete.
						MaterialItemEnumerator materialItems = new CatalogHandler().GetMaterialItems();
						while (materialItems.MoveNext())
						{
							if (materialItems.Current.MaterialName == teklaPart.Material.MaterialString)
							{
								isConcrete = materialItems.Current.Type == MaterialItem.MaterialItemTypeEnum.MATERIAL_CONCRETE;
							}
						}

						if (BIMReviewExport.AttachDrawingsChecked)
						{
							string pattern = null;
							if (isConcrete)
							{
								// Concrete parts and other parts read separate plot file name
								// options.
								TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_C", ref pattern);
							}
							else
							{
								TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_W", ref pattern);
							}


							ArrayList headNames = (ArrayList)DrawingTemplateNames.Clone(); ;
							// Picks the text between each colon and the next percent sign; for
							// %TPL:NAME%_%UDA:REV% the matches are NAME and REV. Each match is
							// requested both plain and with the DRAWING.USERDEFINED. prefix.
							Regex reg = new Regex("(?<=%*?:).*?(?=%)", RegexOptions.Singleline);
							MatchCollection mc = reg.Matches(pattern);
							foreach (Match m in mc)
							{
								headNames.Add(m.Value);
								headNames.Add("DRAWING.USERDEFINED." + m.Value);
							}
							// The part's user properties and requested report properties are
							// gathered into one table, which GetDrawingPlotFileName uses to fill
							// in the pattern.
							Hashtable table = new Hashtable();
							teklaPart.GetStringUserProperties(ref table);
							teklaPart.GetDoubleUserProperties(ref table);
							teklaPart.GetIntegerUserProperties(ref table);
							teklaPart.GetStringReportProperties(headNames, ref table);
							teklaPart.GetIntegerReportProperties(headNames, ref table);

							pattern = GetDrawingPlotFileName(pattern, headNames, table);

							if (string.IsNullOrEmpty(DrawingOutputFolder))
							{
								// The fallback is written back to DrawingOutputFolder, so later
								// parts and assemblies reuse the model folder.
								DrawingOutputFolder = teklaModel.GetInfo().ModelPath;
							}

							if (Directory.Exists(DrawingOutputFolder) && !string.IsNullOrWhiteSpace(pattern))
							{
								DirectoryInfo outputDirectory = new DirectoryInfo(DrawingOutputFolder);
								// Searches all subfolders for files named after the resolved
								// pattern with any extension. Each match is registered as a DXF
								// drawing and its name is set as the body's drawing attribute.
								FileInfo[] files = outputDirectory.GetFiles(pattern + ".*", SearchOption.AllDirectories);
								foreach (FileInfo file in files)
								{
									struwalkerModel.DrawingsContainer.GetOrAddDXFFile(file.FullName);
									entity.Body.SetAttribute(DrawingAttributeKey, Path.GetFileName(file.Name));
								}
							}
						}

						if (isConcrete)
						{
							// Each reinforcement is linked to the part's assembly, which is null
							// when the part has none.
							foreach (Reinforcement reinforcement in teklaPart.GetReinforcements())
							{
								ProcessReinforcement(reinforcement, parentAssembly, struwalkerModel);
							}
						}
						#endregion
					}
				}
				// Also reached when the part was already cached, and when no solid could be built,
				// in which case it is null.
				return entity;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Builds an assembly once per Tekla ID, then recursively its subassemblies and parts, and
		/// attaches assembly drawings when that option is on.
		/// </summary>
		private Assembly ProcessAssembly(Tekla.Structures.Model.Assembly teklaAssembly, StruWalkerModel struwalkerModel, Model teklaModel)
		{
			Assembly result = null;
			if (!mAssemblyMap.TryGetValue(teklaAssembly.Identifier.ID, out result))
			{
				// create result
				result = new Assembly(struwalkerModel);
				struwalkerModel.AddAssembly(result);

				this.ApplyAttributes(teklaAssembly, result);
				if(mUserAttributeLogic.UserAttributes.Count > 0)
				{
					mUserAttributeLogic.ApplyUserAttributes(teklaAssembly, result, struwalkerModel);
				}
				if(mUserAttributeLogic.ReportProperties.Count > 0)
				{
					mUserAttributeLogic.ApplyReportProperties(teklaAssembly, result, struwalkerModel);
				}
				// Cached before any recursion, so parts of this assembly that call back through
				// ProcessPart get this same object.
				mAssemblyMap.Add(teklaAssembly.Identifier.ID, result);

				// test for sub assemblies
				Assembly subAssembly = null;
				foreach (Tekla.Structures.Model.Assembly secondaryAssembly in teklaAssembly.GetSubAssemblies())
				{
					subAssembly = this.ProcessAssembly(secondaryAssembly, struwalkerModel, teklaModel);
					// The parent link is set even when the subassembly came from the cache.
					subAssembly.ParentAssembly = result;
				}

				// test for parts
				this.ProcessPart((Part)teklaAssembly.GetMainPart(), struwalkerModel, teklaModel);
				foreach (Tekla.Structures.Model.Part secondaryPart in teklaAssembly.GetSecondaries())
				{
					this.ProcessPart(secondaryPart, struwalkerModel, teklaModel);
				}

				if (BIMReviewExport.AttachDrawingsChecked)
				{
					string pattern = null;
					// Assemblies read their own plot file name option and otherwise follow the
					// same drawing steps as parts, setting the attribute on the assembly.
					TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_A", ref pattern);

					ArrayList headNames = (ArrayList)DrawingTemplateNames.Clone(); ;
					Regex reg = new Regex("(?<=%*?:).*?(?=%)", RegexOptions.Singleline);
					MatchCollection mc = reg.Matches(pattern);
					foreach (Match m in mc)
					{
						headNames.Add(m.Value);
						headNames.Add("DRAWING.USERDEFINED." + m.Value);
					}

					Hashtable table = new Hashtable();
					teklaAssembly.GetStringUserProperties(ref table);
					teklaAssembly.GetDoubleUserProperties(ref table);
					teklaAssembly.GetIntegerUserProperties(ref table);
					teklaAssembly.GetStringReportProperties(headNames, ref table);
					teklaAssembly.GetIntegerReportProperties(headNames, ref table);
					pattern = GetDrawingPlotFileName(pattern, headNames, table);

					if (string.IsNullOrEmpty(DrawingOutputFolder))
					{
						DrawingOutputFolder = teklaModel.GetInfo().ModelPath;
					}
					// As in the part branch, an empty resolved name attaches no drawing.
					if (Directory.Exists(DrawingOutputFolder) && !string.IsNullOrWhiteSpace(pattern))
					{
						DirectoryInfo outputDirectory = new DirectoryInfo(DrawingOutputFolder);
						FileInfo[] files = outputDirectory.GetFiles(pattern + ".*", SearchOption.AllDirectories);
						foreach (FileInfo file in files)
						{
							struwalkerModel.DrawingsContainer.GetOrAddDXFFile(file.FullName);
							result.SetAttribute(DrawingAttributeKey, Path.GetFileName(file.Name));
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a weld between the entities of the two welded parts, converting those parts
		/// first if needed. Returns null when either side is not a Part or yields no entity.
		/// </summary>
		private Entity ProcessWeld(Tekla.Structures.Model.BaseWeld teklaWeld, StruWalkerModel struwalkerModel, Tekla.Structures.Model.Model teklaModel)
		{
			// create parts
			Entity mainEntity = this.ProcessPart(teklaWeld.MainObject as Part, struwalkerModel, teklaModel);
			Entity secondaryEntity = this.ProcessPart(teklaWeld.SecondaryObject as Part, struwalkerModel, teklaModel);
			if (mainEntity == null || secondaryEntity == null)
			{
				return null;
			}


			// declare coordinate system
			CoordinateSystem teklaWeldCS = ConvertCoordinateSystem(teklaWeld.GetCoordinateSystem());

			// create welding data
			Hashtable table = new Hashtable();
			// Both values are unboxed directly as double, so both report properties have to be
			// present in the table.
			teklaWeld.GetDoubleReportProperties(new ArrayList { "WELD_LENGTH1", "WELD_LENGTH2" }, ref table);
			double weldLength = (double)table["WELD_LENGTH1"];
			double weldLength2 = (double)table["WELD_LENGTH2"];
			teklaWeld.GetStringReportProperties(new ArrayList { "WELD_FATHER_CODE", "WELD_FATHER_NUMBER", "WELD_STANDARD" }, ref table);
			Vector3[] weldPolygon = null;

			// polygon
			if (teklaWeld is PolygonWeld)
			{
				// Polygon points are converted in order, and each segment length from point i-1 to
				// point i is added onto weldLength. For points (0,0,0), (100,0,0) and (100,50,0),
				// it adds 100 and then 50.
				PolygonWeld polygonWeld = teklaWeld as PolygonWeld;
				weldPolygon = new Vector3[polygonWeld.Polygon.Points.Count];
				for (int i = 0; i < polygonWeld.Polygon.Points.Count; i++)
				{
					weldPolygon[i] = ConvertPosition(polygonWeld.Polygon.Points[i] as Point);
					if (i > 0)
					{
						weldLength += (weldPolygon[i] - weldPolygon[i - 1]).Length();
					}
				}
			}
			// standard weld
			else if (!(teklaWeld is LogicalWeld) &&
					 teklaWeld is Tekla.Structures.Model.Weld)
			{
				// A straight weld becomes a two-point line centred on the weld origin along its X
				// axis. With length 200, origin (0,0,0) and X axis (1,0,0), the points are
				// (-100,0,0) and (100,0,0). Logical welds and other types leave weldPolygon null.
				weldPolygon = new Vector3[]
					{
						teklaWeldCS.Origin - 0.5 * weldLength * teklaWeldCS.AxisX, 
						teklaWeldCS.Origin + 0.5 * weldLength * teklaWeldCS.AxisX
					};
			}
			// other types are not handled currently


			WeldInputData weldData = new WeldInputData();
			weldData.Around = teklaWeld.AroundWeld;
			weldData.Sides = WeldInputData.SidesEnum.Same;
			weldData.ReferenceText = teklaWeld.ReferenceText;
			weldData.Standard = teklaWeld.Standard;
			weldData.ElectrodeClassification = ConvertWeldElectrodeClassification(teklaWeld.ElectrodeClassification);
			weldData.ElectrodeCoefficient = teklaWeld.ElectrodeCoefficient;
			weldData.ElectrodeStrength = teklaWeld.ElectrodeStrength;
			weldData.NDTInspection = ConvertWeldNDTInspection(teklaWeld.NDTInspection);
			weldData.ShopWeld = teklaWeld.ShopWeld;

			// side above
			weldData.Above.WeldType = ConvertWeldType(teklaWeld.TypeAbove);
			weldData.Above.Size = teklaWeld.SizeAbove;
			weldData.Above.GrooveAngle = teklaWeld.AngleAbove;
			weldData.Above.Contour = ConvertWeldContour(teklaWeld.ContourAbove);
			weldData.Above.EffectiveThroat = teklaWeld.EffectiveThroatAbove;
			// For fillet welds the size definition follows the model's weld standard. Under EN it
			// is throat-based unless the prefix is a or s; under AISC it is thickness-based unless
			// the prefix is z. Other standards leave it as WeldInputData created it.
			if (weldData.Above.WeldType == Weld.WeldTypeEnum.Fillet)
			{
				if (struwalkerModel.WeldStandard == Weld.WeldStandard.EN_1993_1_8_EN)
				{
					weldData.Above.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnTheThroat;
					if (teklaWeld.PrefixAboveLine == "a" || teklaWeld.PrefixAboveLine == "s")
					{
						weldData.Above.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnThicknessOfParts;
					}
				}
				else if (struwalkerModel.WeldStandard == Weld.WeldStandard.AISC)
				{
					weldData.Above.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnThicknessOfParts;
					if (teklaWeld.PrefixAboveLine == "z")
					{
						weldData.Above.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnTheThroat;
					}
				}
			}

			// side below
			weldData.Below.WeldType = ConvertWeldType(teklaWeld.TypeBelow);
			weldData.Below.Size = teklaWeld.SizeBelow;
			weldData.Below.GrooveAngle = teklaWeld.AngleBelow;
			weldData.Below.Contour = ConvertWeldContour(teklaWeld.ContourBelow);
			weldData.Below.EffectiveThroat = teklaWeld.EffectiveThroatBelow;
			// Same rule as for the above side, using the below prefix.
			if (weldData.Below.WeldType == Weld.WeldTypeEnum.Fillet)
			{
				if (struwalkerModel.WeldStandard == Weld.WeldStandard.EN_1993_1_8_EN)
				{
					weldData.Below.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnTheThroat;
					if (teklaWeld.PrefixBelowLine == "a" || teklaWeld.PrefixBelowLine == "s")
					{
						weldData.Below.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnThicknessOfParts;
					}
				}
				else if (struwalkerModel.WeldStandard == Weld.WeldStandard.AISC)
				{
					weldData.Below.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnThicknessOfParts;
					if (teklaWeld.PrefixBelowLine == "z")
					{
						weldData.Below.SizeDefinition = Weld.WeldSizeDefinitionEnum.SizeBasedOnTheThroat;
					}
				}
			}
			// The above finish takes priority, and the below finish is used only when the above
			// one is NONE. With both NONE, Finish keeps its default.
			if (teklaWeld.FinishAbove != BaseWeld.WeldFinishEnum.NONE)
			{
				weldData.Finish = ConvertWeldFinish(teklaWeld.FinishAbove);
			}
			else if (teklaWeld.FinishBelow != BaseWeld.WeldFinishEnum.NONE)
			{
				weldData.Finish = ConvertWeldFinish(teklaWeld.FinishBelow);
			}
			// The single root face and root opening take the larger of the two sides' values.
			weldData.RootFace = Math.Max(teklaWeld.RootFaceAbove, teklaWeld.RootFaceBelow);
			weldData.RootOpening = Math.Max(teklaWeld.RootOpeningAbove, teklaWeld.RootOpeningBelow);


			weldData.Above.WeldProcess = ConvertWeldProcess(teklaWeld.ProcessType);
			// Both sides share the one Tekla process type.
			weldData.Below.WeldProcess = weldData.Above.WeldProcess;

			if (teklaWeld.StitchWeld)
			{
				// A side is stitched only when the weld is a stitch weld and that side has both
				// pitch and length above zero. Pitch 150 with length 50 qualifies; pitch 0 does
				// not. Stitching starts at offset 0.
				weldData.Above.Stitch = teklaWeld.PitchAbove > 0 && teklaWeld.LengthAbove > 0;
				if (weldData.Above.Stitch)
				{
					weldData.Above.StitchLength = teklaWeld.LengthAbove;
					weldData.Above.StitchPitch = teklaWeld.PitchAbove;
					weldData.Above.StitchOffset = 0;
				}

				weldData.Below.Stitch = teklaWeld.PitchBelow > 0 && teklaWeld.LengthBelow > 0;
				if (weldData.Below.Stitch)
				{
					weldData.Below.StitchLength = teklaWeld.LengthBelow;
					weldData.Below.StitchPitch = teklaWeld.PitchBelow;
					weldData.Below.StitchOffset = 0;
				}
			}


			// When CreateWeld returns null, nothing is added to the model and null is returned.
			Weld weldElement = Weld.CreateWeld(
				struwalkerModel,
                mainEntity,
                secondaryEntity,
                teklaWeldCS,
				weldData,
                weldPolygon);

			// assign attributes
			if (weldElement != null)
			{
				Hashtable weldReportProperties = new Hashtable();
				teklaWeld.GetStringReportProperties(TeklaAttributes.PartStringReportProperties, ref weldReportProperties);
				// The Tekla GUID from the report properties serves as both the instance ID and the
				// unique identifier attribute.
				weldElement.SetInstanceID(weldReportProperties[TeklaAttributes.GuidReportKey].ToString());
				weldElement.SetAttribute(UniqueIdentifierAttributeKey, weldReportProperties[TeklaAttributes.GuidReportKey].ToString());
				weldElement.DisplayColor = System.Drawing.Color.Magenta;
                weldElement.SetHistory(Weld.WeldHistoryEnum.Executed, false);
				weldElement.SetAttribute(IdentifierAttributeKey, teklaWeld.Identifier.ID);
				weldElement.SetAttribute(NameAttributeKey, "WELD");
                weldElement.SetAttribute(ElementTypeAttributeKey, "IfcFastener");

				// store the weld
				struwalkerModel.AddEntity(weldElement);
				// The weld belongs to the main part and joins that part's assembly, if it has one.
				weldElement.ParentEntity = mainEntity;
				if (mainEntity.ParentAssembly != null)
				{
					mainEntity.ParentAssembly.AddEntity(weldElement);
				}
            }

            return weldElement;
        }

        /// <summary>
        /// Maps each listed Tekla process type to its counterpart; any value without a case becomes
        /// Unset.
        /// </summary>
        static private Weld.WeldProcessEnum ConvertWeldProcess(Tekla.Structures.Model.BaseWeld.WeldProcessTypeEnum teklaWeldProcess)
        {
			switch (teklaWeldProcess)
			{
				case BaseWeld.WeldProcessTypeEnum.SubArc:
					return Weld.WeldProcessEnum.SubArc;
				case BaseWeld.WeldProcessTypeEnum.Oxy:
					return Weld.WeldProcessEnum.Oxy;
				case BaseWeld.WeldProcessTypeEnum.Metal:
					return Weld.WeldProcessEnum.Metal;
				case BaseWeld.WeldProcessTypeEnum.IncoreArc:
					return Weld.WeldProcessEnum.IncoreArc;
				case BaseWeld.WeldProcessTypeEnum.Electroslag:
					return Weld.WeldProcessEnum.Electroslag;
				case BaseWeld.WeldProcessTypeEnum.Atomic:
					return Weld.WeldProcessEnum.Atomic;
				default:
					return Weld.WeldProcessEnum.Unset;
			}
		}

        /// <summary>
        /// Maps each listed Tekla inspection type to its counterpart; any value without a case
        /// becomes Unset.
        /// </summary>
        static private Weld.WeldNDTInspectionEnum ConvertWeldNDTInspection(Tekla.Structures.Model.BaseWeld.WeldNDTInspectionEnum teklaWeldNDTInspection)
        {
			switch (teklaWeldNDTInspection)
			{
				case BaseWeld.WeldNDTInspectionEnum.None:
					return Weld.WeldNDTInspectionEnum.None;
				case BaseWeld.WeldNDTInspectionEnum.Full:
					return Weld.WeldNDTInspectionEnum.Full;
				case BaseWeld.WeldNDTInspectionEnum.Spot:
					return Weld.WeldNDTInspectionEnum.Spot;
				case BaseWeld.WeldNDTInspectionEnum.Visual:
					return Weld.WeldNDTInspectionEnum.Visual;
				case BaseWeld.WeldNDTInspectionEnum.Specify:
					return Weld.WeldNDTInspectionEnum.Specify;
				default:
					return Weld.WeldNDTInspectionEnum.Unset;
			}
		}

        /// <summary>
        /// Maps Tekla electrode classifications to the StruWalker enum by the cases below; any
        /// value without a case becomes Unset.
        /// </summary>
        static private Weld.WeldElectrodeClassificationEnum ConvertWeldElectrodeClassification(Tekla.Structures.Model.BaseWeld.WeldElectrodeClassificationEnum teklaWeldElectrodeClassification)
        {
			switch (teklaWeldElectrodeClassification)
			{
				case BaseWeld.WeldElectrodeClassificationEnum.E70XX:
					return Weld.WeldElectrodeClassificationEnum.E70XX;
				case BaseWeld.WeldElectrodeClassificationEnum.E90XX:
					return Weld.WeldElectrodeClassificationEnum.E80XX;
				case BaseWeld.WeldElectrodeClassificationEnum.E100XX:
					return Weld.WeldElectrodeClassificationEnum.E100XX;
				case BaseWeld.WeldElectrodeClassificationEnum.E110XX:
					return Weld.WeldElectrodeClassificationEnum.E100XX;
				case BaseWeld.WeldElectrodeClassificationEnum.F7XX_EXXX_XX:
					return Weld.WeldElectrodeClassificationEnum.F7XX_EXXX_XX;
				case BaseWeld.WeldElectrodeClassificationEnum.F7XX_ECXX_CXX:
					return Weld.WeldElectrodeClassificationEnum.F7XX_ECXX_CXX;
				case BaseWeld.WeldElectrodeClassificationEnum.F9XX_EXXX_XX:
					return Weld.WeldElectrodeClassificationEnum.F9XX_EXXX_XX;
				default:
					return Weld.WeldElectrodeClassificationEnum.Unset;
			}
		}
		#endregion

	}
}
