/*
 * Runs the BIM review export on a sample model, edited by a callback before export, and reads the
 * exported zip back. The first test checks weld entities, their parent part, their assembly
 * membership and the rebar solids, which are read back through StruWalkerDocument. The theory
 * checks how the weld properties and the AISC option shape the exported weld Data. The last test
 * uses reflection to call the private enum conversions of BIMReviewExport. Each entity is matched
 * to its sample object through the "ID" key of its Attribute children, read by Value, while
 * references between entities use the exported "Id" attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using Xunit;

namespace BIMReview.Tests
{
  public class WeldRebarTests
  {
    /// <summary>
    /// Bend points of the two bars of rebar group 8, in mm. They lie 50 inside the beam box, which
    /// spans x 0..3000 and z 0..500, and they make 3 + 2 = 5 straight segments.
    /// </summary>
    private static readonly string[][] Bars =
    {
      new[] { "50 2100 450", "50 2100 50", "2950 2100 50", "2950 2100 450" },
      new[] { "50 2200 450", "50 2200 50", "2950 2200 50" }
    };

    [Fact]
    public void ExportWritesWeldsAndRebarOfTheModel()
    {
      using (var model = new TestModel(AddWeldsAndRebar))
      {
        string file = model.Export();
        XElement xml = DocumentXml(file);
        // ToDictionary throws if two entities share a sample id. The id lambda below throws
        // KeyNotFoundException for an object that has no entity.
        Dictionary<string, XElement> entities = xml.Element("Entities").Elements().ToDictionary(e => Value(e, "ID"));
        Func<string, string> id = objectId => (string)entities[objectId].Attribute("Id");
        XElement frame = xml.Element("Assemblies").Elements().Single(a => Value(a, "Assembly Number") == "A1");
        XElement baseplate = xml.Element("Assemblies").Elements().Single(a => Value(a, "Assembly Number") == "A2");

        // the straight fillet weld: centred on its origin, on the main plate and its assembly A1 only
        XElement fillet = entities["40"];
        XElement weld = fillet.Element("Weld");
        // Length 200 is the WELD_LENGTH1 report. The polygon is centred on origin 155 0 3000 along
        // axisX 0 1 0, reaching 100 each way in Y. The parent is main part 4.
        Assert.Equal(new[] { id("4"), id("5"), "200", "155 -100 3000;155 100 3000", id("4") },
          new[] { (string)weld.Attribute("Main"), (string)weld.Attribute("Secondary"), (string)weld.Attribute("Length"),
            (string)weld.Attribute("Polygon"), (string)fillet.Attribute("Parent") });
        XElement data = weld.Element("Data");
        Assert.Equal(new[] { "Fillet", "5", "Fillet", "4", "true" },
          new[] { (string)data.Element("Above").Attribute("WeldType"), (string)data.Element("Above").Attribute("Size"),
            (string)data.Element("Below").Attribute("WeldType"), (string)data.Element("Below").Attribute("Size"),
            (string)data.Attribute("ShopWeld") });
        // The InstanceID is the GUID report that Weld() writes as "weld-" plus the id.
        Assert.Equal("weld-40", (string)fillet.Attribute("InstanceID"));
        // Entities is a space-separated list of exported ids.
        Assert.Contains(id("40"), ((string)frame.Attribute("Entities")).Split(' '));
        Assert.DoesNotContain(id("40"), ((string)baseplate.Attribute("Entities")).Split(' '));

        // the polygon weld: its points and their length
        weld = entities["41"].Element("Weld");
        // WELD_LENGTH1 is 0 for this weld, so the expected 600 is the polygon's run: 200 from y
        // -100 to 100, then 400 from z 3000 to 3400. The spaces after the semicolons in the input
        // are not expected in the output.
        Assert.Equal(new[] { "600", "145 -100 3000;145 100 3000;145 100 3400", id("4") },
          new[] { (string)weld.Attribute("Length"), (string)weld.Attribute("Polygon"), (string)entities["41"].Attribute("Parent") });
        Assert.Contains(id("41"), ((string)frame.Attribute("Entities")).Split(' '));

        // no entity for a logical weld, a weld to an assembly, or bars in a steel part
        Assert.False(entities.ContainsKey("42") || entities.ContainsKey("43") || entities.ContainsKey("9"));

        // the rebar: one closed cylinder of radius 8 per pair of bend points
        Entity rebar = StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip).Models.Single()
          .Entities.Single(e => e.GetAttribute("ID", out int rebarId) && rebarId == 8);
        // Each bar segment is expected as a separate lump of the body's source solid.
        List<Lump> lumps = rebar.Body.SourceSolid.LumpList;
        Assert.All(lumps, lump => Assert.True(new BrepSolid(lump).IsClosed));
        // Radius 8 is half of the 16 mm diameter, compared to 6 decimal places.
        Assert.All(lumps, lump =>
          Assert.Equal(8, lump.ShellList.Single().FaceList.Select(f => f.Surface).OfType<Cylinder>().Single().Radius, 6));
        // Pairs consecutive bend points, e.g. "50 2100 450 > 50 2100 50", and sorts both sides so
        // that the order of the lumps does not matter.
        Assert.Equal(Bars.SelectMany(bar => bar.Skip(1).Select((end, i) => bar[i] + " > " + end)).OrderBy(s => s),
          lumps.Select(Segment).OrderBy(s => s));
      }
    }

    /// <summary>
    /// The cases expect Finish from above when it is set, else from below, and RootFace 3 and
    /// RootOpening 4, the larger of each pair. Stitching applies to a side only with StitchWeld
    /// true and both a pitch and a length on that side. Under AISC, the prefix and the weld type
    /// decide the size definition.
    /// </summary>
    [Theory]
    [InlineData(false, "FinishAbove=WELD_FINISH_GRIND FinishBelow=WELD_FINISH_CHIP", "Finish=Grind")]
    [InlineData(false, "FinishBelow=WELD_FINISH_CHIP", "Finish=Chip")]
    [InlineData(false, "RootFaceAbove=2 RootFaceBelow=3 RootOpeningAbove=4 RootOpeningBelow=1", "RootFace=3 RootOpening=4")]
    [InlineData(false, "PrefixAboveLine=", "Above.SizeDefinition=SizeBasedOnTheThroat")]
    [InlineData(true, "PrefixAboveLine=a", "Above.SizeDefinition=SizeBasedOnThicknessOfParts Below.SizeDefinition=SizeBasedOnThicknessOfParts")]
    [InlineData(true, "PrefixBelowLine=z TypeAbove=WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT",
      "Above.SizeDefinition=SizeBasedOnTheThroat Below.SizeDefinition=SizeBasedOnTheThroat")]
    [InlineData(false, "StitchWeld=true PitchAbove=100 LengthAbove=50 LengthBelow=50",
      "Above.Stitch=true Above.StitchPitch=100 Above.StitchLength=50 Below.Stitch=false")]
    [InlineData(false, "StitchWeld=true PitchAbove=100 PitchBelow=80 LengthBelow=40",
      "Above.Stitch=false Below.Stitch=true Below.StitchPitch=80 Below.StitchLength=40")]
    [InlineData(false, "PitchAbove=100 LengthAbove=50", "Above.Stitch=false Above.StitchLength=0")]
    public void WeldRulesDecideTheWeldData(bool aisc, string properties, string expected)
    {
      using (var model = new TestModel(document =>
      {
        // Single throws if the sample has this option missing or more than once.
        document.Root.Element("Options").Elements().Single(o => (string)o.Attribute("name") == "XS_AISC_WELD_MARK")
          .SetAttributeValue("value", aisc ? "TRUE" : "FALSE");
        // Edits the sample's first Weld. TypeBelow is set before the case's properties, so a case
        // can still override it.
        XElement weld = document.Root.Element("Objects").Element("Weld");
        weld.SetAttributeValue("TypeBelow", "WELD_TYPE_FILLET");
        // Each token is name=value. "PrefixAboveLine=" sets an empty prefix.
        foreach (string[] property in properties.Split(' ').Select(p => p.Split('=')))
        {
          weld.SetAttributeValue(property[0], property[1]);
        }
      }))
      {
        XElement xml = DocumentXml(model.Export());
        // Single requires exactly one exported entity that has a Weld.
        XElement data = xml.Element("Entities").Elements().Single(e => e.Element("Weld") != null).Element("Weld").Element("Data");
        Assert.Equal(aisc ? "AISC" : "ISO", (string)xml.Attribute("WeldStandard"));
        foreach (string[] value in expected.Split(' ').Select(p => p.Split('=')))
        {
          // A dotted key like "Above.Stitch" reads attribute Stitch of the Above child. A plain
          // key like "Finish" reads Data itself.
          string[] path = value[0].Split('.');
          // Both sides carry the key, so a failed assertion shows which value differed.
          Assert.Equal(value[0] + "=" + value[1], value[0] + "=" + (string)(path.Length == 1 ? data : data.Element(path[0])).Attribute(path.Last()));
        }
      }
    }

    [Theory]
    [InlineData("ConvertWeldType", "WELD_TYPE_", "")]
    [InlineData("ConvertWeldContour", "WELD_CONTOUR_", "")]
    [InlineData("ConvertWeldFinish", "WELD_FINISH_", "")]
    [InlineData("ConvertWeldProcess", "", "None=Unset")]
    [InlineData("ConvertWeldNDTInspection", "", "")]
    [InlineData("ConvertWeldElectrodeClassification", "", "None=Unset E90XX=E80XX E110XX=E100XX")]
    public void ConversionsGiveTheSameNamedValueOrTheFirstForUnknown(string method, string prefix, string renames)
    {
      // The single parameter of the private static converter has the source enum type.
      MethodInfo convert = typeof(BIMReviewExport).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
      Type host = convert.GetParameters()[0].ParameterType;
      // Names are compared without underscores or case, so WELD_TYPE_FILLET, without its prefix,
      // matches a target named Fillet.
      Func<string, string> key = name => name.Replace("_", "").ToUpperInvariant();
      // Lists the source names whose target name differs, e.g. E90XX converts to E80XX.
      Dictionary<string, string> renamed = renames.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(r => r.Split('=')).ToDictionary(r => r[0], r => r[1]);
      foreach (string name in Enum.GetNames(host))
      {
        object result = convert.Invoke(null, new[] { Enum.Parse(host, name) });
        // A rename wins; otherwise the prefix is stripped when present.
        string expected = renamed.ContainsKey(name) ? renamed[name] : name.StartsWith(prefix) ? name.Substring(prefix.Length) : name;
        Assert.Equal(name + " > " + key(expected), name + " > " + key(result.ToString()));
      }
      // An undefined source value, 99, must convert to the target's zero value.
      Assert.Equal(0, (int)convert.Invoke(null, new[] { Enum.ToObject(host, 99) }));
    }

    /// <summary>
    /// Adds to the sample a fillet weld between the two plates, a polygon weld from the bracket to
    /// column 1, a logical weld, a weld to an assembly, a concrete beam with two bent bars of
    /// 16 mm, and bars in the steel bracket.
    /// </summary>
    private static void AddWeldsAndRebar(XDocument document)
    {
      // Group 8 belongs to concrete beam 7 and group 9 to steel part 4. The beam box is a 300 by
      // 500 section centred on y 2150, z 250.
      document.Root.Element("Objects").Add(
        Weld("Weld", 40, 4, 5, "origin=155 0 3000|axisX=0 1 0|axisY=1 0 0|TypeAbove=WELD_TYPE_FILLET|SizeAbove=5|" +
          "TypeBelow=WELD_TYPE_FILLET|SizeBelow=4|ShopWeld=true", 200),
        Weld("PolygonWeld", 41, 4, 1, "points=145 -100 3000; 145 100 3000; 145 100 3400|TypeAbove=WELD_TYPE_FILLET", 0),
        Weld("LogicalWeld", 42, 4, 5, "TypeAbove=WELD_TYPE_FILLET", 200),
        Weld("Weld", 43, 4, 11, "TypeAbove=WELD_TYPE_FILLET", 200),
        new XElement("Beam", new XAttribute("id", 7), new XAttribute("class", 5), new XAttribute("profile", "300*500"),
          new XAttribute("material", "C30/37"), new XAttribute("origin", "0 2150 250"), new XAttribute("axisX", "1 0 0"),
          new XAttribute("axisY", "0 0 1"), new XAttribute("start", "0 2150 250"), new XAttribute("end", "3000 2150 250"),
          Box(0, 3000, 2000, 2300, 0, 500)),
        new XElement("RebarGroup", new XAttribute("id", 8), new XAttribute("father", 7), new XAttribute("diameter", 16),
          new XAttribute("Name", "REBAR"), Bars.Select(bar => new XElement("Bar", new XAttribute("points", string.Join("; ", bar))))),
        new XElement("RebarGroup", new XAttribute("id", 9), new XAttribute("father", 4), new XAttribute("diameter", 16),
          new XElement("Bar", new XAttribute("points", "150 0 3100; 150 0 3300"))));
    }

    /// <summary>
    /// Properties are '|'-separated name=value pairs that become attributes. The Report children
    /// give WELD_LENGTH1, a zero WELD_LENGTH2 and the GUID.
    /// </summary>
    private static XElement Weld(string type, int id, int main, int secondary, string properties, double length) =>
      new XElement(type, new XAttribute("id", id), new XAttribute("mainObject", main), new XAttribute("secondaryObject", secondary),
        properties.Split('|').Select(p => p.Split('=')).Select(p => new XAttribute(p[0], p[1])),
        new XElement("Report", new XAttribute("name", "WELD_LENGTH1"), new XAttribute("type", "double"), new XAttribute("value", length)),
        new XElement("Report", new XAttribute("name", "WELD_LENGTH2"), new XAttribute("type", "double"), new XAttribute("value", 0)),
        new XElement("Report", new XAttribute("name", "GUID"), new XAttribute("value", "weld-" + id)));

    /// <summary>The six faces of a box, each loop anticlockwise seen from outside.</summary>
    private static IEnumerable<XElement> Box(double x0, double x1, double y0, double y1, double z0, double z1) =>
      new[]
      {
        $"{x0} {y0} {z0}; {x0} {y1} {z0}; {x1} {y1} {z0}; {x1} {y0} {z0}",
        $"{x0} {y0} {z1}; {x1} {y0} {z1}; {x1} {y1} {z1}; {x0} {y1} {z1}",
        $"{x0} {y0} {z0}; {x1} {y0} {z0}; {x1} {y0} {z1}; {x0} {y0} {z1}",
        $"{x0} {y1} {z0}; {x0} {y1} {z1}; {x1} {y1} {z1}; {x1} {y1} {z0}",
        $"{x0} {y0} {z0}; {x0} {y0} {z1}; {x0} {y1} {z1}; {x0} {y1} {z0}",
        $"{x1} {y0} {z0}; {x1} {y1} {z0}; {x1} {y1} {z1}; {x1} {y0} {z1}"
      }.Select(loop => new XElement("Face", new XElement("Loop", loop)));

    /// <summary>A cylinder lump as "start > end" of its axis, from its vertices' reach along the axis.</summary>
    private static string Segment(Lump lump)
    {
      List<Face> faces = lump.ShellList.Single().FaceList;
      Cylinder cylinder = faces.Select(f => f.Surface).OfType<Cylinder>().Single();
      Vector3 axis = cylinder.Axis.GetNormalizedCopy();
      // The % product of each vertex offset with the unit axis gives its reach along the axis. The
      // farthest vertex marks the end, with the cylinder origin taken as the start.
      double length = faces.SelectMany(f => f.LoopList).SelectMany(l => l.CoedgeList)
        .Max(c => (c.StartVertex.Position - cylinder.Origin) % axis);
      // Rounds to whole mm so that small floating error does not break the string match.
      Func<Vector3, string> point = v => $"{Math.Round(v.X)} {Math.Round(v.Y)} {Math.Round(v.Z)}";
      return point(cylinder.Origin) + " > " + point(cylinder.Origin + length * axis);
    }

    /// <summary>The model element of the file's Document.xml, where the weld data is.</summary>
    private static XElement DocumentXml(string file)
    {
      // GetEntry returns null when Document.xml is absent, so Open would then throw.
      using (ZipArchive zip = ZipFile.OpenRead(file))
      using (Stream stream = zip.GetEntry("Document.xml").Open())
      {
        return XDocument.Load(stream).Root.Element("Model");
      }
    }

    /// <summary>
    /// Returns the Value of the first Attribute child whose Key matches, or null when there is no
    /// match.
    /// </summary>
    private static string Value(XElement element, string key) =>
      (string)element.Elements("Attribute").FirstOrDefault(a => (string)a.Attribute("Key") == key)?.Attribute("Value");
  }
}
