/*
 * Drives the export plug-in's dialog and the bolt set and attribute forms it opens, through
 * Windows Forms controls found by name, or by button text for host controls that have none. Each
 * test builds a TestModel, shows the dialog and answers modal forms through ModalAnswer. Results
 * are checked by reading the exported .bswx back or by loading the files the forms save. Pressing
 * OK moves the current directory into the model folder. The class saves the directory at
 * construction and restores it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BIMReview.Tests
{
  /// <summary>
  /// The export plug-in's dialog as the host shows it, and the bolt set and attribute list forms it opens.
  /// </summary>
  public class DialogTests : IDisposable
  {
    /// <summary>OK runs the plug-in in the model folder; the tests go back to their own.</summary>
    private readonly string mDirectory = Environment.CurrentDirectory;

    /// <summary>
    /// xUnit creates one instance per test and disposes it afterwards, so every test gets its
    /// starting directory back.
    /// </summary>
    public void Dispose()
    {
      Environment.CurrentDirectory = mDirectory;
    }

    [Fact]
    public void DialogOpensWithDefaultsOkExportsAndCancelDoesNot()
    {
      // answer.Messages collects the text of the message boxes shown while it is alive.
      using (var model = new TestModel())
      using (var answer = new ModalAnswer())
      {
        ExportPluginForm form = Open();
        Assert.True(Find<CheckBox>(form, "mSelectedOnlyOptionCheckBox").Checked);
        Assert.True(Find<CheckBox>(form, "mAttachCamOptionCheckBox").Checked);
        Assert.False(Find<CheckBox>(form, "mSplitBoltsOptionCheckBox").Checked);
        Assert.False(Find<TextBox>(form, "mNewPlateProfileTextBox").Enabled);
        // The path typed before Cancel must not produce a file; the check below proves it.
        Find<TextBox>(form, "mOutputPathTextBox").Text = "cancelled.bswx";
        Press(form, "Cancel");
        Assert.True(form.IsDisposed);
        Assert.Empty(answer.Messages);

        form = Open();
        // A relative path resolves against the model folder, where the file is read back below.
        Find<TextBox>(form, "mOutputPathTextBox").Text = "./typed.bswx";
        Press(form, "OK");

        Assert.True(form.IsDisposed);
        Assert.False(File.Exists(Path.Combine(model.Folder, "cancelled.bswx")));
        Assert.NotEmpty(Read(Path.Combine(model.Folder, "typed.bswx")).Entities);
        Assert.Contains(answer.Messages, m => m.StartsWith(BIMReviewStrings.ExportCompleteCaption));
      }
    }

    /// <summary>
    /// Apply takes a value only while its filter box is ticked: "Integer" check boxes as 0/1, "String" text
    /// boxes as text. Base plate P2 is not selected: it is exported only when selected_parts_only comes as 0.
    /// An output path not taken leaves the plug-in to ask for the file (plate null: the dialog is cancelled).
    /// </summary>
    [Theory]
    [InlineData(true, true, true, false)]
    [InlineData(true, true, false, true)]
    [InlineData(true, false, true, true)]
    [InlineData(false, true, true, null)]
    public void ApplyTakesTickedValuesByType(bool pathFilter, bool selectedFilter, bool selectedOnly, bool? plate)
    {
      bool asked = false;
      using (var model = new TestModel())
      using (new ModalAnswer(f => (asked |= All(f).OfType<Button>().Any(b => b.Text == "Save")) && false))
      {
        ExportPluginForm form = Open();
        Find<TextBox>(form, "mOutputPathTextBox").Text = Path.Combine(model.Folder, "typed.bswx");
        Find<CheckBox>(form, "mOutputPathCheckbox").Checked = pathFilter;
        Find<CheckBox>(form, "mSelectedOnlyCheckBox").Checked = selectedFilter;
        Find<CheckBox>(form, "mSelectedOnlyOptionCheckBox").Checked = selectedOnly;
        Press(form, "OK");

        // Row by row: unticked path filter means the file is asked for and cancelled, so no file.
        // Ticked filter with ticked option means selected parts only, so no P2. Unticked option
        // gives 0, so P2 is present. Unticked selected filter means the value is not applied, and
        // P2 is still exported.
        Assert.Equal(plate == null, asked);
        Assert.Equal(plate == null ? 0 : 1, Directory.GetFiles(model.Folder, "*.bswx").Length);
        Assert.True(plate == null || plate == Values(Read(Path.Combine(model.Folder, "typed.bswx")), "Mark").Contains("P2"));
      }
    }

    [Theory]
    [InlineData(1, 14)]
    [InlineData(2, 4)]
    public void OutputBrowseStoresPathInModelRelativeAndSetsVersion(int filterIndex, byte version)
    {
      using (var model = new TestModel())
      using (new ModalAnswer(f => ModalAnswer.ChooseFile(f, Path.Combine(model.Folder, "browsed.bswx"), filterIndex)))
      using (ExportPluginForm form = Open())
      {
        // Version is cleared first so the assertion shows a value set by the browse itself: filter
        // 1 gives 14, filter 2 gives 4.
        BIMReviewExport.BIMReviewFileVersion = null;
        Find<Button>(form, "mOutputBrowseButton").PerformClick();

        // The chosen file is stored relative to the model folder with a "./" prefix; slashes are
        // normalised only for the comparison.
        Assert.Equal("./browsed.bswx", Find<TextBox>(form, "mOutputPathTextBox").Text.Replace('\\', '/'));
        Assert.Equal(version, BIMReviewExport.BIMReviewFileVersion);
      }
    }

    [Fact]
    public void SavedTemplateLoadsBackIntoANewDialog()
    {
      using (new TestModel())
      {
        using (ExportPluginForm form = Open())
        {
          Find<TextBox>(form, "mPlateProfilePrefixesTextBox").Text = "PLT,FLT";
          Find<TextBox>(form, "mNewPlateProfileTextBox").Text = "PL";
          Find<CheckBox>(form, "mPlateProfilesUSStyleOptionCheckBox").Checked = true;
          Find<ComboBox>(form, "mReplacementCharOptionComboBox").SelectedIndex = 2;
          Find<SaveLoad>(form, "mTemplateControls").SaveAsText = "plates";
          // The four values are saved under the template name "plates", which the second dialog
          // loads.
          Press(form, "Save as");
        }

        using (ExportPluginForm form = Open())
        {
          var templates = Find<SaveLoad>(form, "mTemplateControls");
          int loaded = 0;
          templates.AttributesLoaded += (s, e) => loaded++;
          // A fresh dialog starts with the US-style box disabled; after loading, it must be both
          // ticked and enabled.
          Assert.False(Find<CheckBox>(form, "mPlateProfilesUSStyleOptionCheckBox").Enabled);
          All(templates).OfType<ComboBox>().Single().SelectedItem = "plates";
          Press(form, "Load");

          Assert.Equal(1, loaded);
          Assert.Equal("PLT,FLT", Find<TextBox>(form, "mPlateProfilePrefixesTextBox").Text);
          Assert.Equal("PL", Find<TextBox>(form, "mNewPlateProfileTextBox").Text);
          Assert.Equal(2, Find<ComboBox>(form, "mReplacementCharOptionComboBox").SelectedIndex);
          CheckBox usStyle = Find<CheckBox>(form, "mPlateProfilesUSStyleOptionCheckBox");
          Assert.True(usStyle.Checked && usStyle.Enabled);
        }
      }
    }

    [Fact]
    public void BoltSetFormExportsTheCatalogueAndItsSetReachesTheExport()
    {
      // XS_MACRO_DIRECTORY lists three paths: one with a modeling subfolder, one never created
      // ("-missing") and one without modeling ("-bare").
      string macros = Path.Combine(Path.GetTempPath(), "bimreview-macros-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(macros, "modeling"));
      Directory.CreateDirectory(macros + "-bare");
      var items = new List<string>();
      try
      {
        using (new SavedBoltSets())
        using (var model = new TestModel(d => d.Descendants("Option").Single(o => (string)o.Attribute("name") == "XS_MACRO_DIRECTORY")
          .SetAttributeValue("value", macros + ";" + macros + "-missing;" + macros + "-bare")))
        using (ExportPluginForm form = Open())
        {
          using (new ModalAnswer(f =>
          {
            var grid = Find<DataGridView>(f, "mBoltSetGridView");
            // Column 0 is the set name; each later column is a combo box whose items come from the
            // screw catalogue.
            items.AddRange(grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => string.Join(" ", ((DataGridViewComboBoxColumn)c).Items.Cast<string>())));
            grid.Rows.Add("Site set", "7990", "7989", "7990");
            Find<Button>(f, "mOKButton").PerformClick();
            return true;
          }))
          {
            // The bolt set button is clicked with the third tab selected.
            Find<TabControl>(form, "mTabControl").SelectedIndex = 2;
            Find<Button>(form, "mDefineBoltSetButton").PerformClick();
          }

          // The macro is written into the modeling folder that exists, and the catalogue it
          // exports lands in the model folder as screwdb.lis.
          Assert.Contains("acmd_export_screw_database", File.ReadAllText(Path.Combine(macros, "modeling", "Export Bolt Catalog.cs")));
          Assert.True(File.Exists(Path.Combine(model.Folder, "screwdb.lis")));
          Assert.Equal(new[] { "7990", "7989", "7990" }, items);
          // A saved set's Type joins the bolt, washer and nut types with commas.
          Assert.Equal("7990,7989,7990", (string)XElement.Load(SavedBoltSets.SetsFile).Element("BoltSet").Attribute("Type"));

          using (new ModalAnswer())
          {
            string file = Path.Combine(model.Folder, "out.bswx");
            // The plug-in runs directly with options for this file, with no dialog, and the saved
            // set's name shows up as the bolt's Bolt Set.
            new BIMReviewExportPlugin(TestModel.Options(file)).Run(new List<Tekla.Structures.Plugins.PluginBase.InputDefinition>());
            Assert.Contains(Read(file).Entities, e => e.GetAttribute("Bolt Set", out string set) && set == "Site set");
          }
        }
      }
      finally
      {
        // Only the two created folders are deleted; the "-missing" path never existed.
        Directory.Delete(macros, true);
        Directory.Delete(macros + "-bare", true);
      }
    }

    /// <summary>
    /// With no model, so no screw catalogue, the bolt set form still opens and lists the saved
    /// sets, their types the only items.
    /// </summary>
    [Fact]
    public void BoltSetFormWithoutACatalogueListsTheSavedSets()
    {
      // This clears a process-wide variable, so the form finds no model folder and no screwdb.lis.
      Environment.SetEnvironmentVariable("TEKLA_MODEL_PATH", null);
      using (new SavedBoltSets("Site set", "7990,7989,7990"))
      using (var form = new BoltSetForm())
      {
        var grid = Find<DataGridView>(form, "mBoltSetGridView");
        // With no catalogue, each combo column holds only the type saved in the set.
        Assert.Equal("Site set 7990 7989 7990", string.Join(" ", grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
        Assert.Equal(new[] { "7990", "7989", "7990" },
          grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => string.Join(" ", ((DataGridViewComboBoxColumn)c).Items.Cast<string>())));
      }
    }

    /// <summary>
    /// The attribute form lists the model folder's file, adds an entry, saves it where the loader reads it,
    /// and the next export writes the entry's value under its display name.
    /// </summary>
    [Theory]
    [InlineData(false, "mUserAttributesButton", "COMMENT", "PRELIM_MARK", "Preliminary mark", "C-01")]
    [InlineData(true, "mReportPropertiesButton", "MATERIAL", "FINISH", "Surface", "HDG")]
    public void AttributeFormSavesAnEntryTheExportWrites(bool reportProperties, string button, string listed, string key, string name, string value)
    {
      using (var model = new TestModel())
      using (ExportPluginForm form = Open())
      {
        var keys = new List<string>();
        using (new ModalAnswer(f =>
        {
          var grid = Find<DataGridView>(f, "mAttributesGridView");
          // Keys already in the model folder's file are recorded before a new row of key, display
          // name and type is added.
          keys.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value as string));
          grid.Rows.Add(key, name, "Text");
          Find<Button>(f, "mOKButton").PerformClick();
          return true;
        }))
        {
          Find<Button>(form, button).PerformClick();
        }

        Assert.Contains(listed, keys);
        var entries = reportProperties ? UserAttributeLogic.LoadBIMReviewExportPropertiesFile(model.Folder) : UserAttributeLogic.LoadBIMReviewExportAttributesFile(model.Folder);
        // Entries map a key to its display name and type; the listed key must survive the save.
        Assert.Equal(Tuple.Create(name, "Text"), entries[key]);
        Assert.True(entries.ContainsKey(listed));

        using (new ModalAnswer())
        {
          string file = Path.Combine(model.Folder, "out.bswx");
          new BIMReviewExportPlugin(TestModel.Options(file)).Run(new List<Tekla.Structures.Plugins.PluginBase.InputDefinition>());
          // The export writes the entry's value under its display name, not its key.
          Assert.Contains(value, Values(Read(file), name));
        }
      }
    }

    /// <summary>Shows the export dialog as the host does, which runs its OnLoad.</summary>
    private static ExportPluginForm Open()
    {
      var form = new ExportPluginForm();
      form.Show();
      return form;
    }

    /// <summary>
    /// Searches all descendants; Single throws when the name matches none or several controls.
    /// </summary>
    private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    /// <summary>
    /// Depth-first: each control comes before its own children.
    /// </summary>
    private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    /// <summary>Presses the button with that text (the host controls' buttons have no names).</summary>
    private static void Press(Control parent, string text) => All(parent).OfType<Button>().First(b => b.Text == text).PerformClick();

    private static StruWalkerModel Read(string file) => StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip).Models.Single();

    /// <summary>The string values of the attribute with that display name over the model's entities.</summary>
    private static List<string> Values(StruWalkerModel model, string name)
    {
      AttributeDefinition definition = model.GetAttributeDefinitionByName(name);
      // The definition is looked up once by display name; entities without the attribute are
      // dropped.
      return model.Entities.Select(e => e.GetAttribute(definition, out string value) ? value : null).Where(v => v != null).ToList();
    }
  }
}
