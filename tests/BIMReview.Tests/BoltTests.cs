using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.Utility;
using Xunit;

namespace BIMReview.Tests
{
  /// <summary>
  /// Bolt group 30 of the sample model: four M20 bolts along global X through plate 4 (x 145..165)
  /// and the flange of column 1 (x 131..145), Washer1, Washer2 and Nut1, the catalogue's 7990 bolt
  /// (hex head 30 across flats, 13 high), 7989 washer (4 thick, 22/37) and 7990 nut (16 high).
  /// </summary>
  public class BoltTests
  {
    private const string Slotted = "30.HoleType=HOLE_TYPE_SLOTTED|30.Hole1=true|30.SlottedHoleX=10";

    /// <summary>
    /// Split off, one bolt entity holds every item; split on, washers and nuts go to child
    /// entities unless they belong to the bolt set matched in Bolt.sets (bolt standard and nut
    /// type, washer type when the set names one), which also names the bolt.
    /// </summary>
    [Theory]
    [InlineData(0, null, new[] { "7990: 109-169 r10, 111-127 r17.32, 127-131 r18.5, 165-169 r18.5, 169-182 r17.32" })]
    [InlineData(1, null, new[] { "7990: 109-169 r10, 169-182 r17.32", "+7989: 165-169 r18.5", "+7989: 127-131 r18.5", "+7990: 111-127 r17.32" })]
    [InlineData(1, "7990,7989,934", new[] { "7990: 109-169 r10, 169-182 r17.32", "+7989: 165-169 r18.5", "+7989: 127-131 r18.5", "+7990: 111-127 r17.32" })]
    [InlineData(0, "7990,7989,7990", new[] { "7990 (Set) [M20]: 109-169 r10, 111-127 r17.32, 127-131 r18.5, 165-169 r18.5, 169-182 r17.32" })]
    [InlineData(1, "7990,7989,7990", new[] { "7990 (Set) [M20]: 109-169 r10, 111-127 r17.32, 165-169 r18.5, 169-182 r17.32", "+7989: 127-131 r18.5" })]
    [InlineData(1, "7990,,7990", new[] { "7990 (Set) [M20]: 109-169 r10, 111-127 r17.32, 169-182 r17.32", "+7989: 165-169 r18.5", "+7989: 127-131 r18.5" })]
    public void ExportWritesBoltStackSplitAndNamedBySet(int splitBolts, string boltSet, string[] expected)
    {
      using (boltSet != null ? new SavedBoltSets("M20", boltSet) : new SavedBoltSets())
      {
        StruWalkerModel model = Export("", splitBolts);
        Entity bolt = model.Entities.Single(e => e.GetAttribute("ID", out int id) && id == 30);
        Assert.Equal(expected, Fasteners(model));
        Assert.True(bolt.GetAttribute("Bolt Count", out int count) && count == 4);
        Assert.True(bolt.GetAttribute("Bolt Type", out string type) && type == "Site");
        Assert.True(bolt.GetAttribute("Assembly Number", out string assembly) && assembly == "A1");
      }
    }

    /// <summary>
    /// The matched set gives the bolt the washer and nut attributes of the slots it matched
    /// ("set washer type/nut type", '-' for none); a set rejected before it leaves no slot behind.
    /// </summary>
    [Theory]
    [InlineData("30.Washer1=false|30.WASHER2.TYPE=W2", new[] { "M20", "7990,W2,7990" }, "M20 W2/7990")]
    [InlineData("30.Washer1=false|30.Washer2=false|30.Washer3=true|30.WASHER3.TYPE=W3", new[] { "M20", "7990,W3,7990" }, "M20 W3/7990")]
    [InlineData("30.Nut2=true|30.NUT2.TYPE=N2", new[] { "M20", "7990,7989,N2" }, "M20 7989/N2")]
    [InlineData("", new[] { "M20", "7990,7989,934", "Plain", "7990,,7990" }, "Plain -/7990")]
    public void BoltSetTakesTheWasherAndNutOfItsMatchedSlots(string changes, string[] sets, string expected)
    {
      using (new SavedBoltSets(sets))
      {
        Entity bolt = Part(Export(changes), 30);
        string Text(string key) => bolt.GetAttribute(key, out string value) ? value : "-";
        Assert.Equal(expected, $"{Text("Bolt Set")} {Text("Washer Type")}/{Text("Nut Type")}");
      }
    }

    /// <summary>
    /// A cup head is a cylinder headWidth high of diameter headAcross; a countersunk bolt a cone
    /// from headAcross down to the bolt diameter, the shaft below it.
    /// </summary>
    [Theory]
    [InlineData("Bolt.headType=CUP|Bolt.headWidth=10|Bolt.headAcross=36", "7990: 109-169 r10, 169-179 r18")]
    [InlineData("Bolt.headType=CSK|Bolt.headAcross=32", "7990: 109-163 r10, 163-169 r16")]
    public void BoltSolidFollowsHeadType(string changes, string expected)
    {
      Assert.Equal(expected, Fasteners(Export(changes, 1)).First());
    }

    /// <summary>
    /// Column 1 loses holes * depth discs of the 22 mm hole (pi * 121)
    /// from its volume, and two discs less the bore wall from its area; only a plate ("B") loses
    /// the weight too. Its report gives flange 15 and web 9 where the solid has 14 and 8.5.
    /// </summary>
    [Theory]
    [InlineData("", 4, 15, false)]
    [InlineData("30.CutLength=600", 8, 15, false)]
    [InlineData("30.origin=0 -100 3100|30.axisY=1 0 0|30.positions=-50 0 3100; 50 0 3100; -50 0 3300; 50 0 3300", 4, 9, false)]
    [InlineData("1.PROFILE_TYPE=RO|30.CutLength=600", 8, 14, false)]
    [InlineData("1.PROFILE_TYPE=B|30.CutLength=600", 4, 14, true)]
    public void ColumnHolesFollowProfileType(string changes, int holes, double depth, bool plate)
    {
      Entity column = Part(Export("1.PROFILE.FLANGE_THICKNESS=15|1.PROFILE.WEB_THICKNESS=9|" + changes), 1);
      double volume = holes * Math.PI * 121 * depth;
      Assert.Equal(42508000 - volume, Quantity(column, "Volume"), 3);
      Assert.Equal(7073254 - holes * (2 * Math.PI * 121 - Math.PI * 22 * depth), Quantity(column, "Area"), 3);
      Assert.Equal(333.688 - (plate ? 7850e-9 * volume : 0), Quantity(column, "Weight"), 6);
      Assert.Equal(333.688 - 7850e-9 * volume, Quantity(column, "Net Weight"), 6);
    }

    /// <summary>
    /// Plate 4 (20 thick) loses four holes of plan area plan, bore wall perimeter and depth from
    /// its volume, area and weight; a slot flagged on the second part (the column) leaves it
    /// round, and a slightly tilted group still bolts the plate first.
    /// </summary>
    [Theory]
    [InlineData("", Math.PI * 121, Math.PI * 22)]
    [InlineData(Slotted, Math.PI * 121 + 220, Math.PI * 22 + 20)]
    [InlineData(Slotted + "|30.axisY=0.01 -1 0", Math.PI * 121 + 220, Math.PI * 22 + 20, 20.00099997500125)]
    [InlineData(Slotted + "|30.SlottedHoleY=4", 32 * 26 - 0.858407346410207 * 121, Math.PI * 22 + 21.540659228538015)]
    [InlineData("30.HoleType=HOLE_TYPE_SLOTTED|30.Hole2=true|30.SlottedHoleX=10", Math.PI * 121, Math.PI * 22)]
    public void PlateHolesComeOffAreaVolumeAndWeight(string changes, double plan, double perimeter, double depth = 20)
    {
      Entity plate = Part(Export(changes), 4);
      Assert.Equal(1600000 - 4 * plan * depth, Quantity(plate, "Volume"), 3);
      Assert.Equal(184000 - 4 * (2 * plan - perimeter * depth), Quantity(plate, "Area"), 3);
      Assert.Equal(12.56 - 7850e-9 * 4 * plan * depth, Quantity(plate, "Weight"), 6);
    }

    /// <summary>
    /// The slot runs along the bolt group's X (global Z) unless the part's place from the head
    /// (plate 0, column 1) is the rotated parity; then along its Y (global -Y).
    /// </summary>
    [Theory]
    [InlineData("ROTATE_SLOTS_ODD", "0 0 10", "0 -10 0")]
    [InlineData("ROTATE_SLOTS_EVEN", "0 -10 0", "0 0 10")]
    [InlineData("ROTATE_SLOTS_PARALLEL", "0 0 10", "0 0 10")]
    public void SlotsRotateByPartOrder(string rotate, string plateSlot, string columnSlot)
    {
      StruWalkerModel model = Export(Slotted + "|30.Hole2=true|30.RotateSlots=" + rotate);
      Assert.Equal(plateSlot, SlotVector(Part(model, 4)));
      Assert.Equal(columnSlot, SlotVector(Part(model, 1)));
    }

    /// <summary>
    /// Drilled holes of plate 4 and column 1 ("count shape start/end radius slot length"). A plain
    /// copy 32 of the sample group, of size secondSize, is drilled too, unless a complex (slotted)
    /// group of the part has a wider hole around it; a countersunk bolt narrows the head-side hole.
    /// </summary>
    [Theory]
    [InlineData("", 12, "4 Round/Round 11/11 0/0, 4 Round/Round 7/7 0/0 | 4 Round/Round 11/11 0/0, 4 Round/Round 7/7 0/0")]
    [InlineData(Slotted, 12, "4 Round/Round 11/11 10/10 | 4 Round/Round 11/11 0/0")]
    [InlineData(Slotted, 20, "4 Round/Round 11/11 0/0, 4 Round/Round 11/11 10/10 | 8 Round/Round 11/11 0/0")]
    [InlineData("Bolt.headType=CSK|Bolt.headAcross=32", 0, "4 Round/Round 11/5.5 0/0 | 4 Round/Round 11/11 0/0")]
    [InlineData(Slotted + "|30.SlottedHoleY=4", 0, "4 Square/Square 13/13 6/6 | 4 Round/Round 11/11 0/0")]
    public void ComplexGroupsEliminateHolesInside(string changes, int secondSize, string expected)
    {
      StruWalkerModel model = Export(changes, 0, doc =>
      {
        XElement bolt = doc.Root.Element("Objects").Elements().First(e => (string)e.Attribute("id") == "30");
        if (secondSize > 0)
        {
          XElement second = new XElement(bolt);
          second.SetAttributeValue("id", 32);
          second.SetAttributeValue("BoltSize", secondSize);
          bolt.AddAfterSelf(second);
        }
      });
      Assert.Equal(expected, Holes(Part(model, 4)) + " | " + Holes(Part(model, 1)));
    }

    [Fact]
    public void ScrewDbLisReadsTypesAndSizesByDiameter()
    {
      string file = Path.GetTempFileName();
      try
      {
        File.WriteAllLines(file, new[]
        {
          "# screw catalogue", "BOLT 7990 20 XOX 30 13 33.53", "", "BOLT\t7990\t24\tXOX  36 15 39.98",
          "BOLT 7991 16 CSK 0 8.8 32", "WASHER 7989 20 4 22 37", "NUT 7990 20 16 30 33.53"
        });
        var screwDb = new ScrewDbLis(file);
        Assert.Equal(new[] { "7990", "7991" }, screwDb.BoltTypes);
        Assert.Equal(new[] { "7989" }, screwDb.WasherTypes);
        Assert.Equal(new[] { "7990" }, screwDb.NutTypes);
        Assert.Equal("CSK", screwDb.GetHeadType("7991"));
        Assert.Null(screwDb.GetHeadType("799"));
        Assert.Equal(15, screwDb.GetValue("BOLT", "7990", 24, 2));
        Assert.Equal(37, screwDb.GetValue("WASHER", "7989", 20, 2));
        Assert.Equal(0, screwDb.GetValue("NUT", "7990", 24, 0));
      }
      finally
      {
        File.Delete(file);
      }
    }

    #region Helpers

    /// <summary>
    /// Exports the sample model, changed by "target.name=value" items separated by '|' (target an
    /// object id or a catalogue element; name a report property of it, else an attribute), and
    /// reads the file back.
    /// </summary>
    private static StruWalkerModel Export(string changes, int splitBolts = 0, Action<XDocument> change = null)
    {
      using (var model = new TestModel(doc =>
      {
        change?.Invoke(doc);
        foreach (string item in changes.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
          int dot = item.IndexOf('.');
          int equals = item.IndexOf('=');
          string target = item.Substring(0, dot);
          string name = item.Substring(dot + 1, equals - dot - 1);
          XElement element = char.IsDigit(target[0])
            ? doc.Root.Element("Objects").Elements().First(e => (string)e.Attribute("id") == target)
            : doc.Root.Element("Catalog").Element(target);
          XElement report = element.Elements("Report").FirstOrDefault(r => (string)r.Attribute("name") == name);
          (report ?? element).SetAttributeValue(report != null ? "value" : name, item.Substring(equals + 1));
        }
      }))
      {
        string file = model.Export(options => options.split_bolts = splitBolts);
        return StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip).Models.Single();
      }
    }

    private static Entity Part(StruWalkerModel model, int id) =>
      model.Entities.First(e => e.GetAttribute("ID", out int value) && value == id);

    private static double Quantity(Entity entity, string key)
    {
      entity.GetAttribute(key, out object value);
      return value is Area area ? area.MillimetersSquared : value is Volume volume ? volume.MillimetersCubed : ((Mass)value).Kilograms;
    }

    /// <summary>
    /// Each fastener entity as "name [bolt set]: items" ('+' before a split-off one, "open" after
    /// the name when its solid is not closed), an item (a lump of its solid) as its span along
    /// global X and its largest distance from the axis of the nearest bolt (y = +-50, z = 3100
    /// or 3300).
    /// </summary>
    private static string[] Fasteners(StruWalkerModel model) => model.Entities
      .Where(e => e.GetAttribute("ElementType", out string type) && type == "IfcMechanicalFastener")
      .Select(e =>
      {
        e.GetAttribute("Name", out string name);
        string set = e.GetAttribute("Bolt Set", out string setName) ? " [" + setName + "]" : "";
        IEnumerable<string> lumps = e.Body.SourceSolid.LumpList.Select(lump =>
        {
          List<Vector3> points = lump.ShellList.SelectMany(s => s.FaceList).SelectMany(f => f.LoopList)
            .SelectMany(l => l.CoedgeList).Select(c => e.EntityTransform * c.StartVertex.Position).ToList();
          double radius = points.Max(p => Math.Sqrt(Math.Pow(Math.Abs(p.Y) - 50, 2) + Math.Pow(Math.Min(Math.Abs(p.Z - 3100), Math.Abs(p.Z - 3300)), 2)));
          return FormattableString.Invariant($"{points.Min(p => p.X):0.##}-{points.Max(p => p.X):0.##} r{radius:0.##}");
        });
        return (e.ParentEntity != null ? "+" : "") + name + set + (e.Body.SourceSolid.IsClosed ? "" : " open") + ": " + string.Join(", ", lumps.Distinct().OrderBy(s => s, StringComparer.Ordinal));
      }).ToArray();

    private static string Holes(Entity part) => string.Join(", ", part.Body.SourceSolid.Holes
      .Select(h => FormattableString.Invariant($"{h.Item1.Shape}/{h.Item2.Shape} {h.Item1.Radius:0.##}/{h.Item2.Radius:0.##} {h.Item1.SlotVector.Length():0.##}/{h.Item2.SlotVector.Length():0.##}"))
      .GroupBy(h => h).Select(g => g.Count() + " " + g.Key).OrderBy(s => s, StringComparer.Ordinal));

    /// <summary>The slot vector of the part's drilled holes in global coordinates.</summary>
    private static string SlotVector(Entity part) => string.Join(", ", part.Body.SourceSolid.Holes.Select(h =>
    {
      Vector3 v = part.EntityTransform.Matrix3 * h.Item1.SlotVector;
      return FormattableString.Invariant($"{Math.Round(v.X, 2) + 0.0} {Math.Round(v.Y, 2) + 0.0} {Math.Round(v.Z, 2) + 0.0}");
    }).Distinct());

    #endregion
  }
}
