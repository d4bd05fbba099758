/*
 * Converts Tekla bolt groups and grid planes into entities and grid data of a StruWalker model.
 * For a bolt group, the bolted parts are processed first, and their holes are projected onto the
 * group's Z axis to find the top and bottom faces of the stack. Shaft, head, washer and nut solids
 * are then built at every bolt position, stacked upward from the top face and downward from the
 * bottom face. An optional bolt set file decides which washer and nut slots stay in the main bolt
 * entity when split output is on; the other slots become child entities. The mBoltMap,
 * mGridLineLabels and mGridLevelLabels sets persist across calls, so each bolt group ID and each
 * grid label is exported once.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.Geometry.SolidModel;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Catalogs;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
	/// <summary>
	/// Builds one entity for a bolt group plus up to five split child entities (three washer slots,
	/// two nut slots). It attaches them to the assembly of the bolted-to part when that part is
	/// known, and records the group ID in mBoltMap.
	/// </summary>
	private void ProcessBoltGroup(BoltGroup teklaBoltGroup, StruWalkerModel struwalkerModel, Model teklaModel)
	{
	    // Only groups with the Bolt flag set whose ID is not yet in mBoltMap are handled; a null
	    // group, a hole-only group or a repeated ID is skipped with no side effects.
	    if(teklaBoltGroup != null && teklaBoltGroup.Bolt && !this.mBoltMap.Contains(teklaBoltGroup.Identifier.ID))
	    {
		// Gathers the lumps of every shaft and head, plus every washer and nut not split off,
		// across all bolt positions into one solid.
		BrepSolid brepSolid = new BrepSolid();

		Hashtable double_report_properties = new Hashtable();
		// LENGTH and DIAMETER are unboxed as double below, so a missing entry throws. NAME selects
		// the bolt type and head sizes, and the washer and nut names feed their size lookups.
		teklaBoltGroup.GetDoubleReportProperties(new ArrayList() { "LENGTH", "DIAMETER" }, ref double_report_properties);

		Hashtable string_report_properties = new Hashtable();
		teklaBoltGroup.GetStringReportProperties(new ArrayList() { "NAME", "WASHER.NAME", "NUT.NAME" }, ref string_report_properties);

		double length = (double)double_report_properties["LENGTH"];
		double diameter = (double)double_report_properties["DIAMETER"];
		string name = string_report_properties["NAME"] as string;
		string washerType = string_report_properties["WASHER.NAME"] as string;
		string nut_type = string_report_properties["NUT.NAME"] as string;

		// CSz is the group's coordinate system converted for the target model. teklaNormal is the
		// same Z axis kept in Tekla terms, so hole points can be projected before any conversion.
		Tekla.Structures.Geometry3d.CoordinateSystem teklaCoordinates = teklaBoltGroup.GetCoordinateSystem();
		AC.Shared.Geometry.CoordinateSystem CSz = ConvertCoordinateSystem(teklaCoordinates);
		Tekla.Structures.Geometry3d.Vector teklaNormal = TeklaExtensions.AxisZ(teklaCoordinates);

		List<Part> parts = new List<Part>();
		parts.Add(teklaBoltGroup.PartToBeBolted);
		parts.Add(teklaBoltGroup.PartToBoltTo);
		foreach (Part part in teklaBoltGroup.OtherPartsToBolt)
		{
		    parts.Add(part);
		}
		// PartComparer removes repeats, so a part listed both as a main part and among the other
		// parts is processed and scanned only once.
		parts = parts.Distinct(new PartComparer()).ToList();

		// These are sentinels: if no part has holes for this group, both keep their start values
		// and the geometry step is skipped.
		double lowerBound = double.MaxValue;
		double upperBound = double.MinValue;
		foreach(Part part in parts)
		{
		    // Each part is processed here, before its hole collection is read and before mPartMap
		    // is looked up further down.
		    ProcessPart(part, struwalkerModel, teklaModel);
		    var holeCollection = mBoltHoleManager.GetHoleCollection(part.Identifier.ID, teklaBoltGroup.Identifier.ID);
		    if (holeCollection != null)
		    {
			foreach (BoltHole boltHole in holeCollection)
			{
			    // u and v are the signed distances of a hole's start and end points from the group
			    // origin along the group Z axis. upperBound keeps the largest start distance and
			    // lowerBound the smallest end distance; holes running from 10 to -20 and from 12
			    // to -18 give upperBound 12 and lowerBound -20.
			    double u = teklaNormal.Dot(TeklaExtensions.ToVector(boltHole.StartPoint - teklaCoordinates.Origin));
			    double v = teklaNormal.Dot(TeklaExtensions.ToVector(boltHole.EndPoint - teklaCoordinates.Origin));
			    lowerBound = Math.Min(lowerBound, v);
			    upperBound = Math.Max(upperBound, u);
			}
		    }
		}
		// When no holes were found, no entity is made, but the group ID is still added to mBoltMap
		// at the end, so the group is not tried again.
		if (lowerBound < double.MaxValue && upperBound > double.MinValue)
		{
		    // XOX is the fallback; the name lookup chooses the actual type. A type other than XOX,
		    // CSK or cup still gets washers and nuts, but no shaft or head.
		    ScrewItemType screwType = ScrewItemType.BoltXOX;

		    if(teklaBoltGroup.Bolt)
		    {
			screwType = mBoltHoleManager.GetBoltType(name);
		    }

		    // Sizes stay zero unless their lookup runs. A slot whose size stays zero adds no
		    // offset when the stack is built.
		    double washerThickness = 0;
		    double washerInnerWidth = 0;
		    double washerOuterWidth = 0;
		    double headThickness = 0;
		    double headWidth = 0;
		    double headAcross = 0;
		    double nutThickness = 0;
		    double nutWidth = 0;
		    double nutAcross = 0;

		    // XOX heads take a width and thickness, CSK heads only an across size, and cup heads a
		    // width and across size. headThickness therefore stays zero for CSK and cup bolts.
		    if(screwType == ScrewItemType.BoltXOX)
		    {
			mBoltHoleManager.GetXOXBoltHeadParameters(name, diameter, out headWidth, out headThickness);
		    }
		    else if (screwType == ScrewItemType.BoltCSK)
		    {
			mBoltHoleManager.GetCSKBoltHeadParameters(name, diameter, out headAcross);
		    }
		    else if(screwType == ScrewItemType.BoltCup)
		    {
			mBoltHoleManager.GetCupHeadParameters(name, diameter, out headWidth, out headAcross);			
		    }
		    // All washer slots share one size looked up from WASHER.NAME, and both nut slots share
		    // one size from NUT.NAME.
		    if (teklaBoltGroup.Washer1 || teklaBoltGroup.Washer2 || teklaBoltGroup.Washer3)
		    {
			mBoltHoleManager.GetWasherParameters(washerType, diameter, out washerThickness, out washerInnerWidth, out washerOuterWidth);	    
		    }
		    if(teklaBoltGroup.Nut1 || teklaBoltGroup.Nut2)
		    {
			mBoltHoleManager.GetNutParameters(nut_type, diameter, out nutThickness, out nutWidth, out nutAcross);
		    }

		    // The entity of the bolted-to part, if already in mPartMap, supplies the assembly that
		    // owns the bolt entities and provides their assembly number.
		    Entity structureEntity = null;
		    if(teklaBoltGroup.PartToBoltTo != null)
		    {
			this.mPartMap.TryGetValue(teklaBoltGroup.PartToBoltTo.Identifier.ID, out structureEntity);
		    }

		    // Maps each bolt set name to its bolt standard, washer type and nut type. These come
		    // from the comma-separated Type attribute of each BoltSet element in a file under the
		    // common application data folder. The file is read again for every bolt group that
		    // reaches this point.
		    Dictionary<string, Tuple<string, string, string>> boltSetDefinitions = new Dictionary<string, Tuple<string, string, string>>();
		    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BrivoRix Ltd\BIMReview\");
		    string boltSetPath = Path.Combine(path, @"Tekla\Bolt.sets");
		    if(File.Exists(boltSetPath))
		    {
			XElement boltSet = XElement.Load(boltSetPath);
			foreach (XElement element in boltSet.Elements("BoltSet"))
			{
			    string boltConfiguration = element.Attribute("Type").Value;
			    string[] boltParts = boltConfiguration.Split(',');
			    // Dictionary.Add throws on a repeated set name, and a Type with fewer than three
			    // comma-separated values throws on indexing; values beyond the third are ignored.
			    // Spaces around the commas are kept, so each value must equal the report string
			    // exactly.
			    boltSetDefinitions.Add(element.Attribute("Name").Value, Tuple.Create(boltParts[0], boltParts[1], boltParts[2]));
			}
		    }

		    // These defaults mean no set was found. Slot 0 for the washer or the nut selects no
		    // set-specific attributes later.
		    bool boltConfigurationFound = false;
		    string boltConfigurationName = string.Empty;
		    int washerConfig = 0;
		    int nutConfig = 0;
		    if (boltSetDefinitions.Count > 0)
		    {
			Hashtable hashtable = new Hashtable();
			// If this report query fails, no set can match, and with split output every washer and
			// nut is split off.
			bool valid = teklaBoltGroup.GetStringReportProperties(TeklaAttributes.BoltSetStringReportProperties, ref hashtable);
			if (valid)
			{
			    foreach (KeyValuePair<string, Tuple<string, string, string>> config in boltSetDefinitions)
			    {
				bool boltStandardMatched = false;
				bool matchedWasher = false;
				bool matchedNut = false;
				int setWasherConfig = 0;
				int setNutConfig = 0;
				// Every report key read in this loop must be present in the returned table,
				// because ToString is called on the value directly.
				if (hashtable[TeklaAttributes.BoltStandardReportKey].ToString() == config.Value.Item1)
				{
				    boltStandardMatched = true;
				    // Washer slots are tried in the order 1, 2, 3. The first slot that is present
				    // and whose report type equals the set's washer type is chosen; if washers 1
				    // and 2 both match, slot 1 wins.
				    if (hashtable[TeklaAttributes.WasherTypeReportKey].ToString() == config.Value.Item2 && teklaBoltGroup.Washer1)
				    {
					setWasherConfig = 1;
					matchedWasher = true;
				    }
				    else if (hashtable[TeklaAttributes.WasherTwoTypeReportKey].ToString() == config.Value.Item2 && teklaBoltGroup.Washer2)
				    {
					setWasherConfig = 2;
					matchedWasher = true;
				    }
				    else if (hashtable[TeklaAttributes.WasherThreeTypeReportKey].ToString() == config.Value.Item2 && teklaBoltGroup.Washer3)
				    {
					setWasherConfig = 3;
					matchedWasher = true;
				    }
				    // Nut slots follow the same rule, with slot 1 preferred over slot 2. Without a
				    // nut match the set never matches, whatever the washers do.
				    if(hashtable[TeklaAttributes.NutTypeReportKey].ToString() == config.Value.Item3 && teklaBoltGroup.Nut1)
				    {
					setNutConfig = 1;
					matchedNut = true;
				    }
				    else if(hashtable[TeklaAttributes.NutTwoTypeReportKey].ToString() == config.Value.Item3 && teklaBoltGroup.Nut2)
				    {
					setNutConfig = 2;
					matchedNut = true;
				    }
				    if(boltStandardMatched)
				    {
					if(matchedNut)
					{
					    // A set matches when the bolt standard and a present nut match. A washer
					    // counts only if the set names a non-blank washer type. Each matching set
					    // overwrites the previous one, so the last match in file order wins, with
					    // the washer and nut slots of that set.
					    if (!matchedWasher || (matchedWasher && !string.IsNullOrWhiteSpace(config.Value.Item2)))
					    {
						boltConfigurationFound = true;
						boltConfigurationName = config.Key;
						washerConfig = setWasherConfig;
						nutConfig = setNutConfig;
					    }
					}
				    }					
				}
			    }
			}
		    }
		    
		    // Each slot has one accumulator, created on first use. It gathers that slot's split
		    // pieces from every bolt position, so each slot yields at most one child entity.
		    BrepSolid splitWasher1Solid = null;
		    BrepSolid splitWasher2Solid = null;
		    BrepSolid splitWasher3Solid = null;
		    BrepSolid splitNut1Solid = null;
		    BrepSolid splitNut2Solid = null;
		    // Each bolt position builds its stack along CSz.AxisZ. Take upperBound 10, lowerBound
		    // -20, washers 4 thick and nuts 8 thick: washer 1 sits at 10, the shaft and head at
		    // 14, washer 2 at -24, washer 3 at -28, nut 1 at -36 and nut 2 at -44.
		    foreach (Tekla.Structures.Geometry3d.Point teklaCentralPosition in teklaBoltGroup.BoltPositions)
		    {    
			Vector3 centralPosition = ConvertPosition(teklaCentralPosition);
			Vector3 upperPosition = centralPosition + upperBound * CSz.AxisZ;

			AC.Shared.Geometry.CoordinateSystem CSb = new AC.Shared.Geometry.CoordinateSystem(CSz);
			CSb.Origin = upperPosition;				

			if(teklaBoltGroup.Washer1)
			{
			    BrepSolid brepWasher1 = mBoltLogic.CreateWasher(CSb, washerThickness, washerInnerWidth, washerOuterWidth);
			    if (brepWasher1 != null)
			    {
				// With split output, a washer goes to its own slot solid unless a bolt set was
				// found and claimed this slot. The claimed slot stays in the main solid.
				if(mSplitBolts)
				{
				    if(!boltConfigurationFound || (boltConfigurationFound && washerConfig != 1))
				    {
					if(splitWasher1Solid == null)
					{
					    splitWasher1Solid = new BrepSolid();
					}
					splitWasher1Solid.MoveLumps(brepWasher1);
				    }
				    else
				    {
					brepSolid.MoveLumps(brepWasher1);
				    }					    
				}
				else
				{
				    brepSolid.MoveLumps(brepWasher1);
				}
			    }
			    // Applies whenever the Washer1 flag is set, even if no washer solid was built. The
			    // shaft and head then start on top of washer 1; without washer 1 they sit at
			    // upperBound.
			    CSb.Origin += washerThickness * CSz.AxisZ;
			}
		
			// XOX and cup bolts are built as a separate shaft and head at the same origin. A CSK
			// bolt is one solid made from the diameter, the head across size and the length.
			if(screwType == ScrewItemType.BoltXOX || screwType == ScrewItemType.BoltCup)
			{
			    BrepSolid brepBoltShaft = mBoltLogic.CreateBoltShaft(CSb, diameter, length);
			    if (brepBoltShaft != null)
			    {
				brepSolid.MoveLumps(brepBoltShaft);
			    }

			    if (screwType == ScrewItemType.BoltXOX)
			    {
				BrepSolid brepHexHead = mBoltLogic.CreateHexNut(CSb, headWidth, headThickness);
				if (brepHexHead != null)
				{
				    brepSolid.MoveLumps(brepHexHead);
				}
			    }
			    else
			    {
				BrepSolid brepCupHead = mBoltLogic.CreateCupHead(CSb, headWidth, headAcross);
				if (brepCupHead != null)
				{
				    brepSolid.MoveLumps(brepCupHead);
				}
			    }
			}
			else if(screwType == ScrewItemType.BoltCSK)
			{
			    BrepSolid brepCSKBolt = mBoltLogic.CreateCSKBolt(CSb, diameter, headAcross, length);
			    if (brepCSKBolt != null)
			    {
				brepSolid.MoveLumps(brepCSKBolt);
			    }
			}
			    
			// Resets the origin to the bottom face. Each washer and nut below moves the origin
			// down by its own thickness before it is built, so each piece hangs below the previous
			// one.
			CSb.Origin = centralPosition + lowerBound * CSz.AxisZ;
						
			if (teklaBoltGroup.Washer2)
			{
			    CSb.Origin = CSb.Origin - washerThickness * CSz.AxisZ;

			    BrepSolid brepWasher2 = mBoltLogic.CreateWasher(CSb, washerThickness, washerInnerWidth, washerOuterWidth);
			    if (brepWasher2 != null)
			    {
				if (this.mSplitBolts)
				{
				    if (!boltConfigurationFound || (boltConfigurationFound && washerConfig != 2))
				    {
					if (splitWasher2Solid == null)
					{
					    splitWasher2Solid = new BrepSolid();
					}
					splitWasher2Solid.MoveLumps(brepWasher2);
				    }
				    else
				    {
					brepSolid.MoveLumps(brepWasher2);
				    }
				}
				else
				{
				    brepSolid.MoveLumps(brepWasher2);
				}
			    }
			}
			// Washer 3 goes below washer 2, or directly below the bottom face when washer 2 is
			// absent.
			if (teklaBoltGroup.Washer3)
			{
			    CSb.Origin = CSb.Origin - washerThickness * CSz.AxisZ;

			    BrepSolid brepWasher3 = mBoltLogic.CreateWasher(CSb, washerThickness, washerInnerWidth, washerOuterWidth);
			    if(brepWasher3 != null)
			    {
				if (this.mSplitBolts)
				{
				    if (!boltConfigurationFound || (boltConfigurationFound && washerConfig != 3))
				    {
					if (splitWasher3Solid == null)
					{
					    splitWasher3Solid = new BrepSolid();
					}
					splitWasher3Solid.MoveLumps(brepWasher3);
				    }
				    else
				    {
					brepSolid.MoveLumps(brepWasher3);
				    }
				}
				else
				{
				    brepSolid.MoveLumps(brepWasher3);
				}
			    }				
			}
			// Nut 1 sits below the lowest washer present, or directly below the bottom face when
			// there are no lower washers.
			if (teklaBoltGroup.Nut1)
			{
			    CSb.Origin = CSb.Origin - nutThickness * CSz.AxisZ;
			    // Nuts use the same hex builder as the XOX head, with width and thickness passed
			    // in that order.
			    BrepSolid brepNut1 = mBoltLogic.CreateHexNut(CSb, nutWidth, nutThickness);
			    if (brepNut1 != null)
			    {
				if (this.mSplitBolts)
				{
				    if (!boltConfigurationFound || (boltConfigurationFound && nutConfig != 1))
				    {
					if (splitNut1Solid == null)
					{
					    splitNut1Solid = new BrepSolid();
					}
					splitNut1Solid.MoveLumps(brepNut1);
				    }
				    else
				    {
					brepSolid.MoveLumps(brepNut1);
				    }
				}
				else
				{
				    brepSolid.MoveLumps(brepNut1);
				}

			    }
			}
			// Nut 2 is stacked below nut 1, or below the lowest washer when nut 1 is absent.
			if(teklaBoltGroup.Nut2)
			{
			    CSb.Origin = CSb.Origin - nutThickness * CSz.AxisZ;
			    BrepSolid brepNut2 = mBoltLogic.CreateHexNut(CSb, nutWidth, nutThickness);
			    if (brepNut2 != null)
			    {
				if (this.mSplitBolts)
				{
				    if (!boltConfigurationFound || (boltConfigurationFound && nutConfig != 2))
				    {
					if (splitNut2Solid == null)
					{
					    splitNut2Solid = new BrepSolid();
					}
					splitNut2Solid.MoveLumps(brepNut2);
				    }
				    else
				    {
					brepSolid.MoveLumps(brepNut2);
				    }
				}
				else
				{
				    brepSolid.MoveLumps(brepNut2);
				}
			    }
			}
		    }
		    // The main entity is created whenever holes were found, whatever lumps the solid ended
		    // up with.
		    Body body = new Body(struwalkerModel, brepSolid, false);
		    Entity entity = new Entity(struwalkerModel, body, Matrix4.Identity, Color.Blue);
		    // Only a matched set adds washer, nut and set-name attributes to the main entity. A
		    // slot value of 0 on either side adds nothing for that side.
		    if(boltConfigurationFound)
		    {
			// Each washer and nut slot applies its own property list.
			switch(washerConfig)
			{
			    case 1:
				ApplyWasherAttributes(teklaBoltGroup, entity, TeklaAttributes.WasherStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);
				break;
			    case 2:				
				ApplyWasherAttributes(teklaBoltGroup, entity, TeklaAttributes.WasherTwoStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);
				break;
			    case 3:				
				ApplyWasherAttributes(teklaBoltGroup, entity, TeklaAttributes.WasherThreeStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);
				break;
			    default:
				break;
			}
			switch(nutConfig)
			{
			    case 1:
				ApplyNutAttributes(teklaBoltGroup, entity, TeklaAttributes.NutStringReportProperties, TeklaAttributes.NutDoubleReportProperties);
				break;
			    case 2:
				ApplyNutAttributes(teklaBoltGroup, entity, TeklaAttributes.NutTwoStringReportProperties, TeklaAttributes.NutDoubleReportProperties);
				break;
			    default:
				break;
			}				
			entity.SetAttribute(BIMReviewExport.BoltSetKey, boltConfigurationName);
		    }
		    // User attributes and report properties are applied only when any are configured. Each
		    // split child repeats the same two checks.
		    if(this.mUserAttributeLogic.UserAttributes.Count > 0)
		    {
			this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, entity, struwalkerModel);				    
		    }
		    if (this.mUserAttributeLogic.ReportProperties.Count > 0)
		    {
			this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, entity, struwalkerModel);
		    }
		    // The main entity passes true and the set-found flag; split children pass false for
		    // both.
		    ApplyAttributes(teklaBoltGroup, entity, structureEntity != null ? structureEntity.ParentAssembly : null, true, boltConfigurationFound);
		    // The assembly mark is copied as the assembly number only when the assembly has one.
		    // The entity joins the assembly either way.
		    if (structureEntity != null && structureEntity.ParentAssembly != null)
		    {
			object mark;
			if (structureEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out mark))
			{
			    entity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, mark);
			}
			structureEntity.ParentAssembly.AddEntity(entity);
		    }
		    // The main entity is added to the model before its children, whose ParentEntity points
		    // at it.
		    struwalkerModel.AddEntity(entity);
		    // All split washer 1 pieces form one child entity. It always carries washer 1's own
		    // report attributes, whether or not a bolt set matched.
		    if(splitWasher1Solid != null)
		    {
			Body washer1Body = new Body(struwalkerModel, splitWasher1Solid, false);
			Entity washer1Entity = new Entity(struwalkerModel, washer1Body, Matrix4.Identity, Color.Blue);
			if (this.mUserAttributeLogic.UserAttributes.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, washer1Entity, struwalkerModel);
			}
			if (this.mUserAttributeLogic.ReportProperties.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, washer1Entity, struwalkerModel);
			}
			ApplyAttributes(teklaBoltGroup, washer1Entity, structureEntity != null ? structureEntity.ParentAssembly : null, false, false);
			ApplyWasherAttributes(teklaBoltGroup, washer1Entity, TeklaAttributes.WasherStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);			    
			if (structureEntity != null && structureEntity.ParentAssembly != null)
			{
			    object mark;
			    if (structureEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out mark))
			    {
				washer1Entity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, mark);
			    }
			    structureEntity.ParentAssembly.AddEntity(washer1Entity);
			}
			washer1Entity.ParentEntity = entity;
			struwalkerModel.AddEntity(washer1Entity);
		    }
		    // Same steps for washer 2, using washer 2's string property list.
		    if(splitWasher2Solid != null)
		    {
			Body washer2Body = new Body(struwalkerModel, splitWasher2Solid, false);
			Entity washer2Entity = new Entity(struwalkerModel, washer2Body, Matrix4.Identity, Color.Blue);
			if (this.mUserAttributeLogic.UserAttributes.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, washer2Entity, struwalkerModel);
			}
			if (this.mUserAttributeLogic.ReportProperties.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, washer2Entity, struwalkerModel);
			}
			ApplyAttributes(teklaBoltGroup, washer2Entity, structureEntity != null ? structureEntity.ParentAssembly : null, false, false);
			ApplyWasherAttributes(teklaBoltGroup, washer2Entity, TeklaAttributes.WasherTwoStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);			    
			if (structureEntity != null && structureEntity.ParentAssembly != null)
			{
			    object mark;
			    if (structureEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out mark))
			    {
				washer2Entity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, mark);
			    }
			    structureEntity.ParentAssembly.AddEntity(washer2Entity);
			}
			washer2Entity.ParentEntity = entity;
			struwalkerModel.AddEntity(washer2Entity);
		    }
		    // Same steps for washer 3, using washer 3's string property list.
		    if(splitWasher3Solid != null)
		    {
			Body washer3Body = new Body(struwalkerModel, splitWasher3Solid, false);
			Entity washer3Entity = new Entity(struwalkerModel, washer3Body, Matrix4.Identity, Color.Blue);
			if (this.mUserAttributeLogic.UserAttributes.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, washer3Entity, struwalkerModel);
			}
			if (this.mUserAttributeLogic.ReportProperties.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, washer3Entity, struwalkerModel);
			}
			ApplyAttributes(teklaBoltGroup, washer3Entity, structureEntity != null ? structureEntity.ParentAssembly : null, false, false);
			ApplyWasherAttributes(teklaBoltGroup, washer3Entity, TeklaAttributes.WasherThreeStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);			    
			if (structureEntity != null && structureEntity.ParentAssembly != null)
			{
			    object mark;
			    if (structureEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out mark))
			    {
				washer3Entity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, mark);
			    }
			    structureEntity.ParentAssembly.AddEntity(washer3Entity);
			}
			washer3Entity.ParentEntity = entity;
			struwalkerModel.AddEntity(washer3Entity);
		    }
		    // Same steps for nut 1, using the first nut's string and double property lists.
		    if (splitNut1Solid != null)
		    {
			Body nut1Body = new Body(struwalkerModel, splitNut1Solid, false);
			Entity nut1Entity = new Entity(struwalkerModel, nut1Body, Matrix4.Identity, Color.Blue);
			if (this.mUserAttributeLogic.UserAttributes.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, nut1Entity, struwalkerModel);
			}
			if (this.mUserAttributeLogic.ReportProperties.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, nut1Entity, struwalkerModel);
			}
			ApplyAttributes(teklaBoltGroup, nut1Entity, structureEntity != null ? structureEntity.ParentAssembly : null, false, false);
			ApplyNutAttributes(teklaBoltGroup, nut1Entity, TeklaAttributes.NutStringReportProperties, TeklaAttributes.NutDoubleReportProperties);					
			if (structureEntity != null && structureEntity.ParentAssembly != null)
			{
			    object mark;
			    if (structureEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out mark))
			    {
				nut1Entity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, mark);
			    }
			    structureEntity.ParentAssembly.AddEntity(nut1Entity);
			}
			nut1Entity.ParentEntity = entity;
			struwalkerModel.AddEntity(nut1Entity);
		    }
		    // Same steps for nut 2, using the second nut's string property list.
		    if (splitNut2Solid != null)
		    {
			Body nut2Body = new Body(struwalkerModel, splitNut2Solid, false);
			Entity nut2Entity = new Entity(struwalkerModel, nut2Body, Matrix4.Identity, Color.Blue);
			if (this.mUserAttributeLogic.UserAttributes.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, nut2Entity, struwalkerModel);
			}
			if (this.mUserAttributeLogic.ReportProperties.Count > 0)
			{
			    this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, nut2Entity, struwalkerModel);
			}
			ApplyAttributes(teklaBoltGroup, nut2Entity, structureEntity != null ? structureEntity.ParentAssembly : null, false, false);
			ApplyNutAttributes(teklaBoltGroup, nut2Entity, TeklaAttributes.NutTwoStringReportProperties, TeklaAttributes.NutDoubleReportProperties);					
			if (structureEntity != null && structureEntity.ParentAssembly != null)
			{
			    object mark;
			    if (structureEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out mark))
			    {
				nut2Entity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, mark);
			    }
			    structureEntity.ParentAssembly.AddEntity(nut2Entity);
			}
			nut2Entity.ParentEntity = entity;
			struwalkerModel.AddEntity(nut2Entity);
		    }
		}
		// Recorded whether or not geometry was created, so the guard at the top skips this group
		// on later calls.
		this.mBoltMap.Add(teklaBoltGroup.Identifier.ID);
	    }
	}

	/// <summary>
	/// Adds a grid plane either as a grid line or, when the axis test fails, as a grid level at the
	/// origin's Z. Labels already recorded in the matching set are skipped.
	/// </summary>
	private void ProcessGridPlane(GridPlane teklaGridPlane, StruWalkerModel struwalkerModel)
	{
	    Vector3 StartPoint = ConvertPosition(teklaGridPlane.Plane.Origin);
	    Vector3 AxisX = ConvertDirection(teklaGridPlane.Plane.AxisX);
	    Vector3 AxisY = ConvertDirection(teklaGridPlane.Plane.AxisY);
	    // The product of the two converted in-plane axes is tested against the global Z axis with
	    // a 0.1 tolerance. Planes passing the test become grid lines, and all others become
	    // levels.
	    if (Math.Abs(AxisX * AxisY % Vector3.ZAxis) < 0.1)
	    {
		// Line labels are deduplicated in their own set, and a blank label is accepted here,
		// unlike for levels.
		if (!this.mGridLineLabels.Contains(teklaGridPlane.Label))
		{
		    // The line starts at the origin pulled back by ExtensionLeft along the converted
		    // AxisX.
		    Vector3 minPoint = StartPoint - teklaGridPlane.ExtensionLeft * AxisX;
		    // The end point adds the plane's AxisX to the origin in Tekla coordinates before
		    // conversion, then pushes on by ExtensionRight along the converted axis.
		    Vector3 maxPoint = ConvertPosition(teklaGridPlane.Plane.Origin + teklaGridPlane.Plane.AxisX) + teklaGridPlane.ExtensionRight * AxisX;
		    GridLine struwalkerGridLine = new GridLine(teklaGridPlane.Label, minPoint, maxPoint);
		    struwalkerModel.Grid.Lines.Add(struwalkerGridLine);
		    this.mGridLineLabels.Add(teklaGridPlane.Label);
		}
	    }
	    else
	    {
		if (!string.IsNullOrWhiteSpace(teklaGridPlane.Label) && !this.mGridLevelLabels.Contains(teklaGridPlane.Label))
		{
		    // Only the origin's Z is stored as the level height, so the first plane seen with a
		    // given label fixes that level.
		    struwalkerModel.Grid.GridLevels.Add(teklaGridPlane.Label, StartPoint.Z);
		    this.mGridLevelLabels.Add(teklaGridPlane.Label);
		}
	    }
	}
    }
}
