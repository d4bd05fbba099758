/*
 * Checks the export by copying the sample model with TestModel, sometimes editing its model.xml
 * first, then running the export. The export runs either through the application form or directly
 * through the plug-in, and the written zip is read back as a StruWalkerDocument so its parts,
 * assemblies, attributes, profiles and grid can be checked. SetOption and Report change the
 * model.xml document inside TestModel's change callback, before the model is opened. ModalAnswer
 * closes the dialogs the export opens, keeping message texts and, when given ChooseFile, filling
 * in the file dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Utility;
using Tekla.Structures.Plugins;
using Xunit;
using Assembly = AC.Applications.StruWalker.Controls.Assembly;

namespace BIMReview.Tests
{
  /// <summary>
  /// The export of parts, assemblies, attributes, profiles and grids.
  /// </summary>
  public class ExportTests
  {
    /// <summary>Runs the export plug-in as the host does and reads the written file back.</summary>
    private static StruWalkerModel Export(TestModel model, Action<ExportStructuresData> set = null) =>
      StruWalkerDocument.DeserializeFromFile(model.Export(set), StruWalkerDocument.FileFormat.Zip).Models.Single();

    /// <summary>
    /// Only entities that also carry "Part Number" count, so an assembly with the same mark is
    /// skipped; First throws when no part has the mark, and with repeated marks such as the two C1
    /// parts it takes the first.
    /// </summary>
    private static Entity Part(StruWalkerModel model, string mark) =>
      model.Entities.First(e => e.GetAttribute("Mark", out string value) && value == mark && e.GetAttribute("Part Number", out string _));

    /// <summary>
    /// Gives null rather than throwing when the attribute is absent, which lets tests search for
    /// entities that carry a key.
    /// </summary>
    private static string Text(ModelElement element, string key) => element.GetAttribute(key, out object value) ? value.ToString() : null;

    /// <summary>
    /// Single throws unless exactly one option has the name, so a misspelt option fails the test
    /// instead of being ignored.
    /// </summary>
    private static void SetOption(XDocument document, string name, string value) =>
      document.Root.Element("Options").Elements("Option").Single(o => (string)o.Attribute("name") == name).SetAttributeValue("value", value);

    /// <summary>
    /// Both lookups use Single, so the object id and the report name must each occur exactly once
    /// in model.xml.
    /// </summary>
    private static XElement Report(XDocument document, int id, string name) =>
      document.Root.Element("Objects").Elements().Single(e => (string)e.Attribute("id") == id.ToString())
        .Elements("Report").Single(r => (string)r.Attribute("name") == name);

    [Fact]
    public void ProgramExportWritesTheSelectedPartsWithAttributesProfilesSolidsAndCamFiles()
    {
      using (var model = new TestModel())
      using (var form = new ApplicationForm())
      {
        // The export takes its path from the save dialog, which ChooseFile fills with this file.
        string file = Path.Combine(model.Folder, "program.bswx");
        form.Show();
        // The answer must exist before the click, since the dialog and the completion message open
        // modally while the click runs.
        using (var answer = new ModalAnswer(f => ModalAnswer.ChooseFile(f, file)))
        {
          ((Button)form.Controls["mStruWalkerExportButton"]).PerformClick();
          Assert.Contains(answer.Messages, m => m == BIMReviewStrings.ExportCompleteCaption + " : " + file);
        }

        StruWalkerDocument document = StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip);
        StruWalkerModel result = document.Models.Single();
        // The dialog's first file type gives version 14; the test below picks the second type and
        // gets version 4.
        Assert.Equal(14, document.FormatVersion);
        // Marks are sorted, and C1 appears twice because the sample holds two parts marked C1.
        Assert.Equal(new[] { "B1", "C1", "C1", "P1" }, result.Entities.Where(e => e.GetAttribute("Part Number", out string _)).Select(e => Text(e, "Mark")).OrderBy(m => m));
        Entity column = Part(result, "C1");
        Assert.Equal("HEA300", Text(column, "Profile"));
        Assert.Equal("I", Text(column, "Profile Type"));
        Assert.Equal("S355J2", Text(column, "Material"));
        // Profile dimensions are stored as Length values rather than text, so the value is read in
        // millimetres.
        Assert.Equal(14.0, ((Length)column.Attributes[result.GetAttributeDefinition("Flange Thickness 1")]).Millimeters);
        Assert.True(column.Body.SourceSolid.IsClosed);
        Assert.Equal("C1.nc1", Text(column, "CamFile"));
        using (ZipArchive zip = ZipFile.OpenRead(file))
        {
          // Each profile is listed once, even though two parts use HEA300.
          XElement profiles = XDocument.Load(zip.GetEntry("Document.xml").Open()).Descendants("Profiles").Single();
          Assert.Equal(new[] { "HEA300", "IPE300" }, profiles.Elements("Profile").Select(p => (string)p.Attribute("Name")).OrderBy(n => n));
          // The CAM file is packed into the zip under CamFiles, and the part's CamFile attribute
          // names it.
          Assert.Contains(zip.Entries, e => e.FullName.EndsWith("CamFiles/C1.nc1"));
        }
      }
    }

    [Fact]
    public void PluginWithOutputPathWritesTheWholeModel()
    {
      using (var model = new TestModel())
      {
        // An output path is set, so the plug-in opens no file dialog.
        StruWalkerModel result = Export(model);

        Assert.Equal("P2", Text(Part(result, "P2"), "Mark"));
        Assert.Equal(new[] { "A1", "A2" }, result.Assemblies.Select(a => Text(a, "Mark")).OrderBy(m => m));
        Assert.Equal("Check base detail", Text(Part(result, "C1"), "EUAComment"));
        Assert.Equal(new[] { "1", "A", "B", "C" }, result.Grid.Lines.Select(l => l.Label).OrderBy(l => l));
        // Grid levels are keyed by their Z label.
        Assert.Equal(4000, result.Grid.GridLevels["+4000"]);
      }
    }

    [Fact]
    public void PluginWithoutOutputPathAsksForTheFileAndItsVersion()
    {
      using (var model = new TestModel())
      {
        string file = Path.Combine(model.Folder, "asked.bswx");
        // Filter index 2 selects the dialog's second file type.
        using (var answer = new ModalAnswer(f => ModalAnswer.ChooseFile(f, file, 2)))
        {
          // A null output path leaves the plug-in without a target, so it shows the dialog.
          new BIMReviewExportPlugin(TestModel.Options(null)).Run(new List<PluginBase.InputDefinition>());
        }
        Assert.Equal(4, StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip).FormatVersion);
      }
    }

    [Fact]
    public void GridCoordinatesAreRunningTotalsWithRepeatsAndLevelsAbsolute()
    {
      using (var model = new TestModel(d =>
      {
        // "2*3000" repeats a spacing; X values add up, so 0, 3000, 3000 and 4500 put lines A, B, D
        // and E at 0, 3000, 6000 and 10500.
        d.Root.Element("Objects").Element("Grid").SetAttributeValue("coordinateX", "0 2*3000 4500");
        d.Root.Element("Objects").Element("Grid").SetAttributeValue("labelX", "A B D E");
        // Z values are absolute levels, not spacings, so 8000 stays 8000 instead of becoming
        // 12000.
        d.Root.Element("Objects").Element("Grid").SetAttributeValue("coordinateZ", "0 4000 8000");
        d.Root.Element("Objects").Element("Grid").SetAttributeValue("labelZ", "+0 +4000 +8000");
      }))
      {
        Grid grid = Export(model).Grid;
        Assert.Equal(new[] { 0.0, 4000, 8000 }, new[] { "+0", "+4000", "+8000" }.Select(label => grid.GridLevels[label]));
        Assert.Equal(new[] { 0.0, 3000, 6000, 10500 }, "ABDE".Select(label => grid.Lines.Single(l => l.Label == label.ToString()).Start.X));
        GridLine line = grid.Lines.Single(l => l.Label == "1");
        Assert.Equal(-2000, line.Start.X);
        Assert.Equal(12500, line.End.X);
      }
    }

    /// <summary>
    /// Only profiles starting with a prefix in the "PL," list are renamed; HEA300 on the column
    /// must come through unchanged in every case.
    /// </summary>
    [Theory]
    [InlineData("FALSE", 1, "", "PL400.0")]
    [InlineData("FALSE", 0, "FL", "FL20*400")]
    [InlineData("TRUE", 1, "", "PL15 3/4\"")]
    public void PlateProfilesAreRenamedByPrefix(string imperial, int usStyle, string newPrefix, string profile)
    {
      using (var model = new TestModel(d => SetOption(d, "XS_IMPERIAL", imperial)))
      {
        StruWalkerModel result = Export(model, o =>
        {
          // With the US style off and FL as the new prefix, the metric plate name becomes
          // FL20*400.
          o.plates_us_style = usStyle;
          o.plate_prefixes = "PL,";
          o.new_prefix = newPrefix;
        });
        Assert.Equal(profile, Text(Part(result, "P1"), "Profile"));
        Assert.Equal("HEA300", Text(Part(result, "C1"), "Profile"));
      }
    }

    /// <summary>
    /// The metric name is kept unless both options are TRUE.
    /// </summary>
    [Theory]
    [InlineData("TRUE", "TRUE", "W12X26")]
    [InlineData("TRUE", "FALSE", "W310*38.7")]
    [InlineData("FALSE", "TRUE", "W310*38.7")]
    public void ProfilesConvertToImperialOnlyWithInchMarksShown(string imperial, string inchMarks, string profile)
    {
      using (var model = new TestModel(d =>
      {
        SetOption(d, "XS_IMPERIAL", imperial);
        SetOption(d, "XSR_SHOW_INCH_MARK_IN_PROFILE_NAMES", inchMarks);
        // Object 3 is beam B1, given a metric profile so the conversion shows.
        Report(d, 3, "PROFILE").SetAttributeValue("value", "W310*38.7");
      }))
      {
        Assert.Equal(profile, Text(Part(Export(model), "B1"), "Profile"));
      }
    }

    [Fact]
    public void AssemblyTotalsSumTheirPartsAndSubAssemblies()
    {
      // Listing object 11 as a sub-assembly of the first assembly makes A2 a child of A1.
      using (var model = new TestModel(d => d.Root.Element("Objects").Elements("Assembly").First().SetAttributeValue("subAssemblies", "11")))
      {
        StruWalkerModel result = Export(model);
        Assembly frame = result.Assemblies.Single(a => Text(a, "Mark") == "A1");
        // Sums the weights of A1's own parts and of the parts of every sub-assembly; parts without
        // Weight count as zero.
        double weight = frame.Entities.Concat(frame.GetChildAssemblies(true).SelectMany(c => c.Entities))
          .Sum(e => e.GetAttribute("Weight", out Mass mass) ? mass.Kilograms : 0);
        Assert.Equal("A2", Text(frame.GetChildAssemblies(true).Single(), "Mark"));
        Assert.True(weight > 0);
        // Compared to six decimal places, so rounding in the sum does not fail the test.
        Assert.Equal(weight, ((Mass)frame.Attributes[result.GetAttributeDefinition("Weight")]).Kilograms, 6);
      }
    }

    /// <summary>
    /// Integer flags among the user attributes (1 set, 0 not) come out as true and false, on parts
    /// and on assemblies.
    /// </summary>
    [Fact]
    public void IntegerFlagsExportAsTrueForOne()
    {
      // Builds an int user property set to 1, as the host stores a flag.
      XElement Flag(string name) => new XElement("User", new XAttribute("name", name), new XAttribute("type", "int"), new XAttribute("value", "1"));
      using (var model = new TestModel(d =>
      {
        // Parent is the object element, so the flag is added to beam B1 (3) and frame A1 (10).
        Report(d, 3, "PART_POS").Parent.Add(Flag("SM_PART_ON_HOLD"));
        Report(d, 10, "ASSEMBLY_POS").Parent.Add(Flag("SM_ASS_INVOICED"));
      }))
      {
        StruWalkerModel result = Export(model);
        Assert.Equal("True", Text(Part(result, "B1"), "EUAOn Hold"));
        // No test sets On Site, so the sample's 0 must come out as False.
        Assert.Equal("False", Text(result.Entities.First(e => Text(e, "EUAOn Site") != null), "EUAOn Site"));
        Assert.Equal("True", Text(result.Assemblies.Single(a => Text(a, "Mark") == "A1"), "EUAInvoiced"));
      }
    }

    [Theory]
    [InlineData("2", 255, 0, 0)]
    [InlineData("15", 128, 128, 128)]
    [InlineData("14", 0, 19, 127)]
    [InlineData("0", 255, 0, 0)]
    [InlineData("", 255, 0, 0)]
    [InlineData("-1", 255, 0, 0)]
    [InlineData("beam", 255, 0, 0)]
    public void ClassColoursWrapAndFallBackToClassZero(string partClass, int red, int green, int blue)
    {
      // The method is private and is reached by name through reflection; renaming it breaks the
      // test.
      MethodInfo colour = typeof(BIMReviewExport).GetMethod("GetClassColour", BindingFlags.NonPublic | BindingFlags.Instance);
      // ARGB values are compared because Color equality also compares names, and a named colour
      // never equals one made with FromArgb.
      Assert.Equal(Color.FromArgb(red, green, blue).ToArgb(), ((Color)colour.Invoke(new BIMReviewExport(), new object[] { partClass })).ToArgb());
    }

    [Theory]
    [InlineData("A2", "A1", false)]
    [InlineData("C1", "A1", true)]
    [InlineData("c1", "A1", true)]
    [InlineData("A2", "A1(?)", false)]
    public void AssemblyMarksThatRepeatAPartMarkAreWarnedOf(string baseAssemblyMark, string frameMark, bool warned)
    {
      using (var model = new TestModel(d =>
      {
        // Object 11 is the sub-assembly and object 10 the frame.
        Report(d, 11, "ASSEMBLY_POS").SetAttributeValue("value", baseAssemblyMark);
        Report(d, 10, "ASSEMBLY_POS").SetAttributeValue("value", frameMark);
      }))
      using (var answer = new ModalAnswer())
      {
        // Runs the plug-in directly, inside the outer ModalAnswer, so the warning box's text is
        // recorded.
        new BIMReviewExportPlugin(TestModel.Options(Path.Combine(model.Folder, "out.bswx"))).Run(new List<PluginBase.InputDefinition>());
        StruWalkerModel result = StruWalkerDocument.DeserializeFromFile(Path.Combine(model.Folder, "out.bswx"), StruWalkerDocument.FileFormat.Zip).Models.Single();
        Assert.Equal(warned, answer.Messages.Contains(BIMReviewStrings.DuplicateMarksWarningCaption));
        // The export completes even after a warning; in the "A1(?)" case the frame is still
        // expected as A1.
        Assert.Contains(result.Assemblies, a => Text(a, "Mark") == "A1");
      }
    }
  }
}
