using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;
using Xunit;

namespace BIMReview.Tests
{
  public class ImportTests
  {
    [Fact]
    public void ImportButtonWritesTheEditedValuesIntoTheModel()
    {
      using (var model = new TestModel())
      {
        string file = EditedReviewFile(model);
        using (var form = new ApplicationForm())
        using (var answer = new ModalAnswer(f => ModalAnswer.ChooseFile(f, file)))
        {
          form.Show();
          ((Button)form.Controls.Find("mStruWalkerImportButton", true).Single()).PerformClick();
          Assert.Empty(answer.Messages);
        }
        AssertImported(model);
      }
    }

    [Fact]
    public void PluginDialogImportsTheFileTypedIn()
    {
      using (var model = new TestModel())
      {
        string file = EditedReviewFile(model);
        string directory = Environment.CurrentDirectory;
        using (var form = new ImportPluginForm())
        using (var answer = new ModalAnswer())
        {
          form.Show();
          form.Controls.Find("mInputFileTextBox", true).Single().Text = file;
          form.Controls.Find("mControlButtons", true).Single().Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
          // The host's part of OK runs the plug-in in the model folder, which the test removes.
          Environment.CurrentDirectory = directory;
          Assert.Empty(answer.Messages);
        }
        AssertImported(model);
      }
    }

    [Theory]
    [InlineData("missing.bswx")]
    [InlineData("model.xml")]
    public void UnreadableFileGivesAMessageAndLeavesTheModel(string name)
    {
      using (var model = new TestModel())
      using (var answer = new ModalAnswer())
      {
        string before = File.ReadAllText(model.ModelXml);
        string path = Path.Combine(model.Folder, name);
        new BIMReviewImportPlugin(new ImportStructuresData { input_file_path = path }).Run(new List<PluginBase.InputDefinition>());

        Assert.StartsWith(path + " is not a readable BIM-Review file", Assert.Single(answer.Messages));
        Assert.Equal(before, File.ReadAllText(model.ModelXml));
      }
    }

    /// <summary>
    /// The review definition's type decides how the value is written, on parts and on assemblies
    /// alike: floats widen to double, bools become 1/0, dates whole seconds since 1970.
    /// </summary>
    [Theory]
    [InlineData(typeof(string), "Shop A", "string", "Shop A")]
    [InlineData(typeof(double), "2.5", "double", "2.5")]
    [InlineData(typeof(float), "0.5", "double", "0.5")]
    [InlineData(typeof(int), "7", "int", "7")]
    [InlineData(typeof(bool), "true", "int", "1")]
    [InlineData(typeof(DateTime), "2024-03-01T00:00:30.9", "int", "1709251230")]
    public void ExtractUserAttributesWritesByTheDefinitionType(Type type, string value, string storedType, string stored)
    {
      using (var model = new TestModel())
      {
        var review = new StruWalkerModel(StruWalkerModel.ModelSource.TeklaStructures);
        review.AddUserAttributeDefinition("Comment", type).Key = "EUAComment";
        var entity = new Entity(review, null, Matrix4.Identity, Color.Red);
        var assembly = new AC.Applications.StruWalker.Controls.Assembly(review);
        object typed = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        entity.SetAttribute("EUAComment", typed);
        assembly.SetAttribute("EUAComment", typed);

        // "Comment" is the sample model's own attribute (key COMMENT) from its attribute list.
        var logic = new UserAttributeLogic();
        logic.LoadExportAttributesFromFile(model.Folder);
        var host = new Model();
        logic.ExtractUserAttributes((Part)host.SelectModelObject(new Identifier(3)), entity, review);
        logic.ExtractUserAttributes((Tekla.Structures.Model.Assembly)host.SelectModelObject(new Identifier(10)), assembly, review);
        host.CommitChanges();

        foreach (int id in new[] { 3, 10 })
        {
          XElement property = model.Object(id).Elements("User").Single(e => (string)e.Attribute("name") == "COMMENT");
          Assert.Equal(storedType, (string)property.Attribute("type"));
          Assert.Equal(stored, (string)property.Attribute("value"));
        }
      }
    }

    /// <summary>
    /// A status row's flag is written as 1 for true, as the import reads it, on parts and on
    /// assemblies; empty columns leave the model's values alone.
    /// </summary>
    [Fact]
    public void StatusRowFlagsAreWrittenAsOneForTrue()
    {
      using (var model = new TestModel())
      {
        var host = new Model();
        var part = (Part)host.SelectModelObject(new Identifier(3));
        var assembly = (Tekla.Structures.Model.Assembly)host.SelectModelObject(new Identifier(10));
        UserAttributeLogic.SetStrumisRoleAttributes(part, StatusRow("StrumisStatusStatusRolePartAttributeMap", "OnHold"));
        UserAttributeLogic.SetStrumisRoleAttributes(assembly, StatusRow("StrumisStatusStatusRoleAssemblyAttributeMap", "OnSite"));
        host.CommitChanges();

        Assert.Equal("1", model.UserProperty(3, "SM_PART_ON_HOLD"));
        Assert.Equal("1", model.UserProperty(10, "SM_ON_SITE"));
        Assert.Null(model.UserProperty(3, "SM_PART_FAB_BY"));
      }
    }

    /// <summary>A row with a column for each key of the status map, all empty but the flag, which is true.</summary>
    private static DataRow StatusRow(string map, string flag)
    {
      var table = new DataTable();
      foreach (string column in ((Dictionary<string, string>)typeof(UserAttributeLogic).GetField(map, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Keys)
      {
        table.Columns.Add(column, column == flag ? typeof(bool) : typeof(string));
      }
      DataRow row = table.Rows.Add();
      row[flag] = true;
      return row;
    }

    /// <summary>
    /// Exports the sample model and edits the file as a reviewer would: "Date Released" and
    /// "Fabricated By" of the beam (id 3) and of the frame assembly (id 10).
    /// </summary>
    private static string EditedReviewFile(TestModel model)
    {
      string file = model.Export();
      using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Update))
      {
        XDocument document;
        using (Stream stream = zip.GetEntry("Document.xml").Open())
        {
          document = XDocument.Load(stream);
        }
        XElement review = document.Root.Element("Model");
        Edit(review.Element("Entities"), 3, "2024-03-01T00:00:00", "Shop A");
        Edit(review.Element("Assemblies"), 10, "2024-02-01T00:00:00", "Yard B");
        zip.GetEntry("Document.xml").Delete();
        using (Stream stream = zip.CreateEntry("Document.xml").Open())
        {
          document.Save(stream);
        }
      }
      return file;
    }

    private static void Edit(XElement list, int id, string released, string fabricatedBy)
    {
      XElement element = list.Elements().Single(e => e.Elements("Attribute").Any(a => (string)a.Attribute("Key") == "ID" && (string)a.Attribute("Value") == id.ToString()));
      foreach (var pair in new[] { ("EUADate Released", released), ("EUAFabricated By", fabricatedBy) })
      {
        element.Elements("Attribute").Where(a => (string)a.Attribute("Key") == pair.Item1).Remove();
        element.AddFirst(new XElement("Attribute", new XAttribute("Key", pair.Item1), new XAttribute("Value", pair.Item2)));
      }
    }

    /// <summary>
    /// The edited values are in model.xml; the beam's date was 2024-01-01 before, and the
    /// column's "On Site" flag (0) comes back unflipped.
    /// </summary>
    private static void AssertImported(TestModel model)
    {
      Assert.Equal("1709251200", model.UserProperty(3, "SM_DATE_RELEASED"));
      Assert.Equal("Shop A", model.UserProperty(3, "SM_PART_FAB_BY"));
      Assert.Equal("1706745600", model.UserProperty(10, "SM_DATE_RELEASED"));
      Assert.Equal("Yard B", model.UserProperty(10, "SM_ASS_FAB_BY"));
      Assert.Equal("0", model.UserProperty(1, "SM_ON_SITE"));
    }
  }
}
