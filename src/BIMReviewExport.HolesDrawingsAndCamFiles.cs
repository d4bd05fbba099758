/*
 * Computes bolt-hole and slot geometry for Tekla parts, maps class numbers to colours, picks
 * drawing files and builds plot file names, and attaches drawing and NC files to exported objects
 * by mark. Bolt-hole work changes the model's current transformation plane. GetBoltHoleDepths and
 * GetBoltGroupLocation leave it changed, and only HoleHeightForWebAndFlangeProfiles restores the
 * plane it found. For slots, GetPartsThatHaveSlots gets the bolt order from PartsBoltedInOrder.
 * The resulting part-to-index map goes through SlottedBoltAreaVolume to GetSlotDimensions and
 * SlottedDirectionType. The attach methods match file base names against the static
 * PositionEntityMap and PositionAssemblyMap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        #region "Private members"
        /// <summary>
        /// Yields the depth of each material section that a bolt's cut line passes through, one
        /// value per entry/exit pair. It is an iterator, so the work plane change and the
        /// intersections only run when the result is enumerated.
        /// </summary>
        private IEnumerable<double> GetBoltHoleDepths(Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            // Intersections are computed in the bolt's own coordinate system, so the cut line can
            // run along local Z. The plane stays set after enumeration.
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(new TransformationPlane(bolt.GetCoordinateSystem()));
            teklaPart.Select();
            var solid = teklaPart.GetSolid();
            bolt.Select();
            // Local Z vector the length of the cut. For example, CutLength 100 makes a segment
            // from z-50 to z+50 around each bolt position.
            var v = new Vector(0, 0, bolt.CutLength);
            foreach (Point p in bolt.BoltPositions)
            {
                var a = p - (Point) ((1f/2)*v);
                var b = p + (Point) ((1f/2)*v);
                var info = solid.Intersect(a, b);
                // Intersection points are expected in entry/exit pairs. An odd count stops the
                // whole enumeration, so later bolt positions are skipped too.
                if ((info.Count)%2 != 0)
                {
                    break;
                }
                // Pairs (0,1), (2,3), … each give one section. A line entering the part twice
                // yields two depths for that position.
                for (var i = 0; i < info.Count; i += 2)
                {
                    yield return Distance.PointToPoint(info[i] as Point, info[i + 1] as Point);
                }
            }
        }

        /// <summary>
        /// Returns the plate thickness under a bolt group: web thickness when the bolt is on the
        /// web, otherwise flange thickness. Either falls back to PROFILE.PLATE_THICKNESS when the
        /// first read leaves the result at 0.
        /// </summary>
        private double HoleHeightForWebAndFlangeProfiles(Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            double result = 0;
            // GetBoltGroupLocation switches to the part's coordinate system, so the caller's plane
            // is saved here and restored right after.
            var initialPlane = teklaModel.GetWorkPlaneHandler().GetCurrentTransformationPlane();
            BoltGroupLocation boltGroupLocation = GetBoltGroupLocation(teklaModel, teklaPart, bolt);
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(initialPlane);
            switch (boltGroupLocation)
            {
                case BoltGroupLocation.BoltIsOnWeb:
                    teklaPart.GetReportProperty("PROFILE.WEB_THICKNESS", ref result);
                    if (result == 0)
                    {
                        teklaPart.GetReportProperty("PROFILE.PLATE_THICKNESS", ref result);
                    }
                    break;
                // Every location other than BoltIsOnWeb, including any future enum value, is
                // treated as flange.
                default: //BoltGroupLocation.BoltIsOnFlange
                    teklaPart.GetReportProperty("PROFILE.FLANGE_THICKNESS", ref result);
                    if (result == 0)
                    {
                        teklaPart.GetReportProperty("PROFILE.PLATE_THICKNESS", ref result);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Classifies a bolt group as on the web or the flange of a part, from the bolt normal
        /// expressed in the part's coordinates. It leaves the work plane set to the part's
        /// coordinate system.
        /// </summary>
        private BoltGroupLocation GetBoltGroupLocation(Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(new TransformationPlane(teklaPart.GetCoordinateSystem()));
            if (bolt != null)
            {
                CoordinateSystem coordinateSystem = bolt.GetCoordinateSystem();
                // X cross Y gives the bolt group's local Z, the direction the bolts run through
                // the material.
                Vector normalOfBolt = coordinateSystem.AxisX.Cross(coordinateSystem.AxisY);
                // The test checks the bolt normal against the part's local XY plane. A normal that
                // is not parallel to that plane counts as web.
                if (!Parallel.LineToPlane(new Line(coordinateSystem.Origin, normalOfBolt), new GeometricPlane(new Point(0, 0, 0), new Vector(0, 0, 1))))
                {
                   return BoltGroupLocation.BoltIsOnWeb; 
                }
                // With no bolt positions there is nothing more to test, and the group defaults to
                // web.
                if (bolt.BoltPositions.Count <= 0)
                {
                    return BoltGroupLocation.BoltIsOnWeb;
                }
                if (bolt.BoltPositions[0] is Point)
                {
                    return BoltGroupLocation.BoltIsOnFlange;
                }
            }
            // Reached for a null bolt, or when the first position is not a Point. Both count as
            // flange.
            return BoltGroupLocation.BoltIsOnFlange;
        }

        /// <summary>
        /// Maps each part that gets a slotted hole to its position in the bolted stack (0 to 4). It
        /// fills the map only when all five hole flags are set, both slot sizes are positive, or
        /// the hole type is slotted; otherwise the map stays empty.
        /// </summary>
        private Dictionary<Identifier, int> GetPartsThatHaveSlots(BoltGroup bolt)
        {
            var slottedPartIdentifiers = new Dictionary<Identifier, int>();
            if ((bolt.Hole1 && bolt.Hole2 && bolt.Hole3 && bolt.Hole4 && bolt.Hole5) ||
                ((bolt.SlottedHoleX > 0 && bolt.SlottedHoleY > 0) || bolt.HoleType == BoltGroup.BoltHoleTypeEnum.HOLE_TYPE_SLOTTED))
            {
                // Hole1..Hole5 refer to the first to fifth parts along the bolt axis, so the order
                // from PartsBoltedInOrder decides which part gets which flag. A flag whose part
                // does not exist is ignored.
                List<Part> parts = PartsBoltedInOrder(bolt);
                if (bolt.Hole1 && parts.Count > 0)
                {
                    slottedPartIdentifiers.Add(parts[0].Identifier, 0);
                }
                if (bolt.Hole2 && parts.Count > 1)
                {
                    slottedPartIdentifiers.Add(parts[1].Identifier, 1);
                }
                if (bolt.Hole3 && parts.Count > 2)
                {
                    slottedPartIdentifiers.Add(parts[2].Identifier, 2);    
                }
                if (bolt.Hole4 && parts.Count > 3)
                {
                    slottedPartIdentifiers.Add(parts[3].Identifier, 3);    
                }
                if (bolt.Hole5 && parts.Count > 4)
                {
                    slottedPartIdentifiers.Add(parts[4].Identifier, 4);    
                }
            }
            return slottedPartIdentifiers;
        }

        /// <summary>
        /// Orders the parts a bolt group connects by where the bolt axis first enters each part.
        /// The axis is measured at the first bolt position. It returns an empty list for a null
        /// group, no positions, a non-Point first position, or no intersections.
        /// </summary>
        public static List<Part> PartsBoltedInOrder(BoltGroup bolts)
        {
            var partsBoltedInOrder = new List<Part>();
            if (bolts != null && bolts.BoltPositions.Count > 0)
            {
                var bp = bolts.BoltPositions[0] as Point;
                if (bp != null)
                {
                    var cs = bolts.GetCoordinateSystem();
                    // Half the cut length along Cross(AxisY, AxisX), which points opposite to X
                    // cross Y. For example, CutLength 60 gives ±30 around the bolt position.
                    var normal = 0.5 * bolts.CutLength * Vector.Cross(cs.AxisY, cs.AxisX).GetNormal();
                    var axisLine = new LineSegment(bp - normal, bp + normal);

                    // Keyed by Identifier, so a part listed both as main or secondary and among
                    // the other parts is intersected only once.
                    var parts = new Dictionary<Identifier, Part>();
                    if (bolts.PartToBoltTo != null)
                    {
                        parts.Add(bolts.PartToBoltTo.Identifier, bolts.PartToBoltTo);
                    }
                    if (bolts.PartToBeBolted != null && !parts.ContainsKey(bolts.PartToBeBolted.Identifier))
                    {
                        parts.Add(bolts.PartToBeBolted.Identifier, bolts.PartToBeBolted);
                    }
                    foreach (Part p in bolts.GetOtherPartsToBolt())
                    {
                        if (p != null && !parts.ContainsKey(p.Identifier)) parts.Add(p.Identifier, p);
                    }
                    // Sorted by signed distance from the bolt position, so iterating the values
                    // walks the parts from one end of the axis to the other.
                    var intersectedDistances = new SortedDictionary<double, Part>();
                    // Calculate intersection points on Axis
                    foreach (Part p in parts.Values)
                    {
                        var intersection = p.GetSolid().Intersect(axisLine);
                        // Even-indexed points are taken as entry points. (count+1)/2 still covers
                        // a final unpaired point; for example, 3 points give entries at indexes 0
                        // and 2.
                        var nbrOfBoltingParts = (intersection.Count + 1)/2;
                        for (var i = 0; i < nbrOfBoltingParts; i++)
                        {
                            var d = Distance.PointToPoint((Point) intersection[2*i], bp);
                            var direction = new Vector((Point) intersection[2*i] - bp);
                            // The distance is made negative when the entry point lies behind the
                            // bolt position along the bolt normal, so parts sort by signed position
                            // along the bolt axis.
                            if (Vector.Dot(normal.GetNormal(), direction.GetNormal()) < 0)
                                d = -d;
                            // Two entries at exactly the same distance keep the part seen first.
                            if (!intersectedDistances.ContainsKey(d))
                                intersectedDistances.Add(d, p);
                        }
                    }
                    if (intersectedDistances.Count >= 1)
                    {
                        // A part entered more than once appears once, at its nearest-sorted entry,
                        // because Distinct keeps the first occurrence.
                        partsBoltedInOrder = intersectedDistances.Values.Distinct().ToList();
                    }
                }
            }
            return partsBoltedInOrder;
        }

        /// <summary>
        /// Gives the slot size to cut in one part, swapping X and Y for parts whose stack index
        /// matches the rotation rule. It returns false with dimensions 1×1 when the part has no
        /// slot, both sizes are under 0.001, or the hole type is oversized.
        /// </summary>
        public bool GetSlotDimensions(BoltGroup bolt, Dictionary<Identifier, int> slottedPartIdentifiers, Part teklaPart, out double dimensionX, out double dimensionY)
        {
            int partIndex;
            if (!slottedPartIdentifiers.TryGetValue(teklaPart.Identifier, out partIndex) || (bolt.SlottedHoleX < 0.001 && bolt.SlottedHoleY < 0.001) || bolt.HoleType == BoltGroup.BoltHoleTypeEnum.HOLE_TYPE_OVERSIZED)
            {
                dimensionX = 1;
                dimensionY = 1;
                return false; //not found 
            }
            dimensionX = bolt.SlottedHoleX;
            dimensionY = bolt.SlottedHoleY;

            // Parallel rotation keeps the same orientation in every part, whatever its index.
            if (bolt.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_PARALLEL)
            {
                return true;
            }
            // Indexes 0, 2 and 4 are even (swapped under ROTATE_SLOTS_EVEN), and 1 and 3 are odd
            // (swapped under ROTATE_SLOTS_ODD). For example, X=20, Y=0 at index 1 with
            // ROTATE_SLOTS_ODD gives X=0, Y=20.
            bool oddIndex = ((partIndex & 1) == 0 ? false : true);
            if (oddIndex == false)
            {
                if (bolt.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_EVEN)
                {
                    dimensionX = bolt.SlottedHoleY;
                    dimensionY = bolt.SlottedHoleX;
                }
            }
            else
            {
                if (bolt.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_ODD)
                {
                    dimensionX = bolt.SlottedHoleY;
                    dimensionY = bolt.SlottedHoleX;
                }
            }
            return true;
        }


        /// <summary>
        /// Computes a bolt hole's volume from its plan area times the plate height. It then reuses
        /// area as an output derived from twice the plan area and the hole perimeter times the
        /// height.
        /// </summary>
        private void SlottedBoltAreaVolume(BoltGroup bolt, Dictionary<Identifier, int> slottedPartIdentifiers, Part teklaPart, double holeHeight, double boltGroupDiameter, out double area, out double volume)
        {
            // Round hole plan area from the squared radius, e.g. diameter 22 gives pi * 121, about
            // 380.13.
            area = Math.PI * Math.Pow(boltGroupDiameter / 2, 2);

            double slotDimensionX = 0;
            double slotDimensionY = 0;
            // The return value is ignored. For a part without a slot the dimensions come back as 1
            // and 1, which SlottedDirectionType classifies as both axes.
            GetSlotDimensions(bolt, slottedPartIdentifiers, teklaPart, out slotDimensionX, out slotDimensionY);
            switch (SlottedDirectionType(slotDimensionX, slotDimensionY))
            {
                case SlotDirection.SlotOnBothAxes:
                    double radiusSquared = Math.Pow(boltGroupDiameter / 2, 2);
                    double pX = slotDimensionX + boltGroupDiameter;
                    double pY = slotDimensionY + boltGroupDiameter;
                    // Bounding rectangle of the slot grown by the diameter, less a fixed multiple
                    // of the squared radius. For example, slots 1×1 with diameter 22 give 23*23 −
                    // 0.8584*121, about 425.13.
                    area = (pX * pY) - (0.858407346410207 * radiusSquared);
                    // Volume must be taken from the plan area before area is reassigned on the
                    // next lines.
                    volume = area * holeHeight;

                    // Diagonal slot travel, for example 3 and 4 give 5. It stands in for the
                    // straight-side length in the perimeter term.
                    double semicircleLength = Math.Sqrt((slotDimensionX * slotDimensionX) + (slotDimensionY * slotDimensionY));
                    area = (area * 2) - (((Math.PI * boltGroupDiameter) + (semicircleLength * 2)) * holeHeight);
                    break;
                case SlotDirection.SlotOnXAxis:
                default:
                    // Single-axis slot plan area: the circle plus a rectangle of slot length by
                    // diameter. For example, diameter 22, slot 10, height 10 gives 600.13 and
                    // volume 6001.3. The final area is then 1200.27 − (69.12 + 20)*10, about
                    // 309.12.
                    area = area + (slotDimensionX * boltGroupDiameter);
                    volume = area * holeHeight;
                    //add the side area
                    area = (area * 2) - (((Math.PI * boltGroupDiameter) + ((slotDimensionX) * 2)) * holeHeight);
                    break;
                case SlotDirection.SlotOnYAxis:
                    area = area + (slotDimensionY * boltGroupDiameter);
                    volume = area * holeHeight;
                    //add the sides area
                    area = (area * 2) - (((Math.PI * boltGroupDiameter) + ((slotDimensionY) * 2)) * holeHeight);
                    break;
            }
            
        }

        /// <summary>
        /// Sizes exactly 0 on one axis only select that single axis. Both zero or both nonzero
        /// select both axes.
        /// </summary>
        private SlotDirection SlottedDirectionType(double slotDimensionX, double slotDimensionY)
        {
            if ((slotDimensionX != 0) && (slotDimensionY == 0))
            {
                return SlotDirection.SlotOnXAxis;
            }
            if ((slotDimensionY != 0) && (slotDimensionX == 0))
            {
                return SlotDirection.SlotOnYAxis;
            }
            return SlotDirection.SlotOnBothAxes;
        }
        
        /// <summary>
        /// Picks a display colour from a class number string. Empty, unparsable or zero classes,
        /// and any exception, give ClassZeroColour.
        /// </summary>
        private Color GetClassColour(string classString)
        {
            try
            {
                if(string.IsNullOrEmpty(classString))
                {
                    return ClassZeroColour;
                }
            
                // Parsing is culture-invariant, so "12" parses the same everywhere. Text such as
                // "A" throws and lands in the catch.
                var cls = Int32.Parse(classString, System.Globalization.CultureInfo.InvariantCulture);
                if( cls == 0)
                {
                    return ClassZeroColour;
                }
                // Classes wrap round the palette; for example, with 10 classes, class 13 maps to
                // index 3. A negative class gives a negative remainder in C#.
                var map = cls % NumberOfClasses;
                return ClassColours[map];
            }
            catch
            {
                return ClassZeroColour;
            }
        }
        /// <summary>
        /// Chooses ".dwg" or ".pdf" as the main drawing format in a folder by counting files of
        /// each kind. Ties go to ".dwg", and a folder with neither gives ".pdf".
        /// </summary>
        private string GetCommonDrawingFileExtension(string drawingDirectory)
        {
            // Files are de-duplicated by base name with .dwg listed first, so a drawing present in
            // both formats is counted only as .dwg.
            var drawingFiles = GetMultipleFiles(drawingDirectory, "*.dwg|*.pdf").ToList();
            // EndsWith here is case-sensitive, so a ".DWG" file is counted as neither kind.
            var dwgCount = drawingFiles.Where(file => file.EndsWith(".dwg")).Count();
            var pdfCount = drawingFiles.Where(file => file.EndsWith(".pdf")).Count();
            if (dwgCount == 0)
            {
                return ".pdf";
            }
            else if (pdfCount == 0)
            {
                return ".dwg";
            }
            else
            {
                if (pdfCount <= dwgCount)
                {
                    return ".dwg";
                }
                else
                {
                    return ".pdf";
                }
            }
        }
        /// <summary>
        /// Lists the top-level files in a folder matching any of the '|'-separated patterns,
        /// keeping one file per base name. The folder must exist, since Directory.GetFiles throws
        /// otherwise.
        /// </summary>
        private List<string> GetMultipleFiles(string drawingDirectory, string filters)
        {
            var filesGroupedByFilter = new List<string>[filters.Split('|').Count()];
            var types = filters.Split('|');
            for (var i = 0; i < types.Length; i++)
            {
                // One list per pattern, kept in pattern order, which sets the priority used below.
                filesGroupedByFilter[i] = System.IO.Directory.GetFiles(drawingDirectory, types[i], SearchOption.TopDirectoryOnly).ToList();
            }
            // sort out duplicates
            var finalFiles = new Dictionary<string, string>();
            for (var i = 0; i < filesGroupedByFilter.Length; i++)
            {
                for (var j = 0; j < filesGroupedByFilter[i].Count; j++)
                {
                    for (var k = 0; k < filesGroupedByFilter[i][j].Length; k++)
                    {
                        // The key is the file name without extension, so "A1.pdf" and "A1.dwg"
                        // collide. The file from the earlier pattern is kept.
                        var fileNamePart = System.IO.Path.GetFileNameWithoutExtension(filesGroupedByFilter[i][j]);
                        if (!finalFiles.ContainsKey(fileNamePart))
                        {
                            finalFiles.Add(fileNamePart, filesGroupedByFilter[i][j]);
                        }
                    }
                }
            }
            return finalFiles.Values.ToList();
        }
        /// <summary>
        /// Expands a %-delimited plot file name template using part report values. Each
        /// '%'-separated piece is tried as a placeholder. Pieces that are not replaced remain as
        /// literal text once the final pass strips every '%'.
        /// </summary>
        private string GetDrawingPlotFileName(string plotFileNameTemplate, ArrayList templateInputValues, Hashtable templatePartValues)
        {
            // Splitting on '%' yields both placeholder names and the literal text between them,
            // and both go through the same lookup.
            var templateNames = plotFileNameTemplate.Split(new char[] {'%'}, StringSplitOptions.RemoveEmptyEntries).ToList();

            //remove "drawing.plotfileName" characters
            foreach (var name in templateNames)
            {
                string word = name;
                // Replace removes every ".-" or "." in the token, not only the trailing one. Only
                // the lookup key changes; the full token is still used for replacement.
                if (word.EndsWith(".-"))
                {
                    word = word.Replace(".-", String.Empty);
                }
                else if (word.EndsWith("."))
                {
                    word = word.Replace(".", String.Empty);
                }
                else if (word.Contains("?"))
                {
                    // Text after '?' is the output for a nonzero revision, so only the part before
                    // it is looked up.
                    word = word.Substring(0, word.IndexOf('?'));
                }
                var hasAlternateKey = false;
                var alternateKey = string.Empty;
                // Text after ':' is an alternate key tried in templatePartValues. The colon
                // remains part of word for the map lookup.
                if (word.Contains(':'))
                {
                   hasAlternateKey = true;
                    var index = word.IndexOf(':');
                    alternateKey = word.Substring(index + 1);
                }
                var reportKey = TemplateNameReportKeyMap[word];
                if (string.IsNullOrWhiteSpace(reportKey) == false && templatePartValues.ContainsKey(reportKey))
                {
                    switch (reportKey)
                    {
                        // The name base has its first and last characters removed, so it needs at
                        // least two characters. Inner dots become '-', are dropped, or become '_'
                        // depending on the suffix. For example, "[A.1]" gives "A-1", "A1" or
                        // "A_1".
                        case "DRAWING.NAME_BASE":
                            var value = string.Empty;
                            var drawingNameBase = templatePartValues[reportKey].ToString();
                            var drawingNameTrim = name.Replace("DRAWING_NAME", string.Empty).Replace("NAME",string.Empty);
                            if (string.IsNullOrWhiteSpace(drawingNameBase) == false)
                            {
                                if (drawingNameTrim == ".-")
                                {
                                    value = drawingNameBase.Substring(1, drawingNameBase.Length - 2).Replace('.', '-');
                                }
                                else if (drawingNameTrim == ".")
                                {
                                    value = drawingNameBase.Substring(1, drawingNameBase.Length - 2).Replace(".", string.Empty);
                                }
                                else
                                { 
                                    value = drawingNameBase.Substring(1, drawingNameBase.Length - 2).Replace('.', '_');
                                }                  
                            }
                            plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%", value);
                            
                            break;
                        case "DRAWING.REVISION.NUMBER":
                            // Conditional revision: for example, token "REV?_changed" becomes
                            // "_changed" for revision 2 and empty for revision 0. The value must
                            // be a boxed int for the cast.
                            if (name.Contains('?'))
                            {
                                var index = name.IndexOf('?');
                                var nonZeroRevisionText = name.Substring(index + 1);
                                switch ((int)templatePartValues[reportKey])
                                {
                                    case 0:
                                        plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%", string.Empty);
                                        break;
                                    default:
                                        plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%", nonZeroRevisionText);
                                        break;
                                }
                            }
                            else
                            {
                                // Revision 0 or less prints nothing; a positive revision prints
                                // its number.
                                var actualValue = (int) templatePartValues[reportKey];
                                if (actualValue > 0)
                                {
                                    var revisionNumber = templatePartValues[reportKey].ToString();
                                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%", revisionNumber);
                                }
                                else
                                {
                                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%", string.Empty);
                                }
                            }
                            break;
                        // These keys are substituted verbatim. A mapped key that is present but
                        // not listed here is left unreplaced and shows as literal text.
                        case "DRAWING.REVISION.MARK":
                        case "DRAWING.TITLE":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_1":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_2":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_3":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_4":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_5":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_6":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_7":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_8":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_9":
                            plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%", templatePartValues[reportKey].ToString());
                            break;
                    }
                }
                else
                {
                    // A token that is not a mapped report key is tried directly, and also through
                    // its ':' alternate. The alternate wins when both exist.
                    if (string.IsNullOrWhiteSpace(name) == false)
                    {
                        if (templatePartValues.ContainsKey(name) || templatePartValues.ContainsKey(alternateKey))
                        {
                            plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%",
                                hasAlternateKey && templatePartValues.ContainsKey(alternateKey) ? templatePartValues[alternateKey].ToString() : templatePartValues[name].ToString());
                            continue;
                        }
                    }
                    // A known template name with no value is blanked rather than printed
                    // literally.
                    if ((string.IsNullOrWhiteSpace(name) == false) && (TemplateNameReportKeyMap.Get(name) != null ))
                    {
                        plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%",
                            string.Empty);
                    }
                    else if (templateInputValues.Contains(name) && !templatePartValues.ContainsKey(name) ||
                             templateInputValues.Contains(alternateKey) && !templatePartValues.ContainsKey(alternateKey))
                    {
                        // Input names the caller expects but the part lacks are blanked as well.
                        // Anything else falls through as literal text.
                        plotFileNameTemplate = plotFileNameTemplate.Replace("%" + name + "%",
                            string.Empty);
                    }
                }
            }
            // Removes the delimiters left around literal pieces and unmatched tokens.
            plotFileNameTemplate = plotFileNameTemplate.Replace("%", string.Empty);
            return plotFileNameTemplate;
        }
        /// <summary>
        /// Attaches drawing files to exported entities or assemblies whose mark appears in the file
        /// name. It defaults to the model folder when no folder is given.
        /// </summary>
        private void AttachDrawings(Model teklaModel, StruWalkerModel struwalkerModel, bool selectedObjectsOnly, string drawingFolderPath)
        {
            if (string.IsNullOrEmpty(drawingFolderPath))
            {
                drawingFolderPath = teklaModel.GetInfo().ModelPath;
            }
            if (Directory.Exists(drawingFolderPath))
            {
                // Pattern order makes .pdf win over .dwg and .dxf for the same base name.
                var filesToAttach = GetMultipleFiles(drawingFolderPath, "*.pdf|*.dwg|*.dxf");
                foreach (var filePath in filesToAttach)
                {
                    var mark = Path.GetFileNameWithoutExtension(filePath);
                    // Spaces are dropped and the name is split on '-' and '_', so one file can
                    // serve several marks. For example, "B 12-C3.pdf" is checked as "B12" and
                    // "C3".
                    var partMarks = mark.Replace(" ", String.Empty).Split(new[] {'-', '_'}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var partMark in partMarks)
                    {
                        string finalMark = RemoveOutOfDateMarkSuffix(partMark);
                        // Part marks take precedence. The assembly map is only consulted when no
                        // entity uses the mark.
                        if (BIMReviewExport.PositionEntityMap.ContainsKey(finalMark))
                        {
                            // Registered once per matching mark piece, and each matched object
                            // stores only the file name, not its path.
                            struwalkerModel.DrawingsContainer.GetOrAddDXFFile(filePath);
                            BIMReviewExport.PositionEntityMap[finalMark].ForEach(
                                entity => entity.Body.SetAttribute(DrawingAttributeKey, Path.GetFileName(filePath)));
                        }
                        else if (BIMReviewExport.PositionAssemblyMap.ContainsKey(finalMark))
                        {
                            struwalkerModel.DrawingsContainer.GetOrAddDXFFile(filePath);
                            BIMReviewExport.PositionAssemblyMap[finalMark].ForEach(
                                assembly => assembly.SetAttribute(DrawingAttributeKey, Path.GetFileName(filePath)));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Attaches NC files to exported entities by mark. A null path does nothing. An empty path
        /// generates DSTV files into a temporary folder that is deleted afterwards. Any other path
        /// is scanned as is and created if missing.
        /// </summary>
        private void CreateAndAttachCamFiles(Model teklaModel, StruWalkerModel struwalkerModel, bool selectedObjectsOnly, string camfolderPath)
        {
            var camfolder = string.Empty;
            DirectoryInfo dir = null;
            if (camfolderPath != null)
            {
                if (camfolderPath == string.Empty)
                {
                    // Profiles and plates use two separate NC settings, and both write into the
                    // same folder.
                    camfolder = Path.Combine(Path.GetTempPath(), "DSTV\\");
                    dir = System.IO.Directory.CreateDirectory(camfolder);
                    if (selectedObjectsOnly) //create selected objects
                    {
                        Operation.CreateNCFilesFromSelected("DSTV for profiles", camfolder);
                        Operation.CreateNCFilesFromSelected("DSTV for plates", camfolder);
                    }
                    else
                    {
                        Operation.CreateNCFilesFromAll("DSTV for profiles", camfolder);
                        Operation.CreateNCFilesFromAll("DSTV for plates", camfolder);
                    }
                }
                else
                {
                    camfolder = camfolderPath;
                    dir = Directory.CreateDirectory(camfolder);
                    
                }
            }
            if (dir == null)
            {
                return;
            }
            // "*.nc*" also matches longer extensions such as .nc1, and subfolders are searched
            // too.
            foreach (var cam in dir.GetFiles("*.nc*", SearchOption.AllDirectories))
            {
                // The file base name, after RemoveOutOfDateMarkSuffix, must equal a key in
                // PositionEntityMap exactly.
                var mark = RemoveOutOfDateMarkSuffix(Path.GetFileNameWithoutExtension(cam.FullName));
                if( PositionEntityMap.ContainsKey(mark))
                {
                    var camFileName = Path.GetFileName(cam.FullName);
                    foreach (var item in PositionEntityMap[mark])
                    {
                        item.Body.SetAttribute(CamFileAttributeKey, camFileName);
                        // Called once per matching entity, so a mark shared by several entities
                        // registers the file several times.
                        struwalkerModel.CamFileContainer.AddCamFile(Path.GetDirectoryName(cam.FullName), camFileName);
                    }
                }
            }
            // Only the temporary folder is deleted, recursively. A user-given folder is left in
            // place.
            if( camfolderPath != null && (camfolderPath == string.Empty)) //delete directory here
            { 
                dir.Delete(true);
            }
        }

        /// <summary>
        /// Builds the GUID XML path from TLMPCfg.xml in the model folder, joining the model path,
        /// the DirOutputDSTV folder and the FilenameGUIDXML name. It returns null when the file or
        /// its appSettings element is absent.
        /// </summary>
        private string GetTlmpGuidXmlFileName(Model teklaModel)
        {
            var tlmpConfigPath = Path.Combine(teklaModel.GetInfo().ModelPath, "TLMPCfg.xml");
            if (File.Exists(tlmpConfigPath))
            {
                var outputFolderName = string.Empty;
                var guidXmlFileName = string.Empty;
                XElement xElement;
                // DTDs are ignored and no resolver is set, so external references in the file are
                // not fetched.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (var reader = XmlReader.Create(tlmpConfigPath, readerSettings))
                {
                    xElement = XElement.Load(reader);
                }
                if (xElement != null)
                {
                    XElement appSettings = xElement.Element("appSettings");
                    if (appSettings != null)
                    {
                        // A repeated key overwrites the earlier value, so the last "add" entry
                        // wins.
                        foreach (XElement child in appSettings.Elements("add"))
                        {
                            if (child.Attribute(("key")) != null && child.Attribute(("key")).Value == "DirOutputDSTV")
                            {
                                outputFolderName = child.Attribute(("value")).Value;
                            }
                            else if (child.Attribute(("key")) != null && child.Attribute(("key")).Value == "FilenameGUIDXML")
                            {
                                guidXmlFileName = child.Attribute(("value")).Value;
                            }
                        }
                        // Missing keys leave empty strings, giving just the model path. A rooted
                        // DirOutputDSTV replaces the model path, as Path.Combine does.
                        return Path.Combine(teklaModel.GetInfo().ModelPath, Path.Combine(outputFolderName, guidXmlFileName));
                    }
                }
            }  
            return null;
        }
        #endregion
    }
}
