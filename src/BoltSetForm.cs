/*
 * Dialog for editing named bolt sets, each made of a bolt, washer and nut type chosen from lists
 * parsed from screwdb.lis. On construction it picks a folder, has Tekla Structures write
 * screwdb.lis there if it is missing, parses it, loads saved sets from a Bolt.sets XML file into
 * the grid and fills the combo columns. Save and OK write the grid rows back to that XML file, and
 * OK also closes the dialog.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BIMReview
{
  public partial class BoltSetForm : Form
  {
    #region Fields
    /// <summary>
    /// Replaced only when screwdb.lis exists; otherwise this default instance is used, and types
    /// from saved bolt sets are still added to it.
    /// </summary>
    private ScrewDbLis mBoltWasherNutList = new ScrewDbLis();

    /// <summary>
    /// Akit macro source whose Run method fires the acmd_export_screw_database callback on
    /// main_frame; ExportScrewDbLis writes it as "Export Bolt Catalog.cs" and runs it.
    /// </summary>
    private readonly string EXPORT_BOLT_CATALOG_MACRO = @"namespace Tekla.Technology.Akit.UserScript" +
                                                        System.Environment.NewLine + "{" +
                                                        System.Environment.NewLine + "public class Script" +
                                                        System.Environment.NewLine + "{" +
                                                        System.Environment.NewLine +
                                                        "public static void Run(Tekla.Technology.Akit.IScript akit)" +
                                                        System.Environment.NewLine + "{" +
                                                        System.Environment.NewLine +
                                                        "akit.Callback(\"acmd_export_screw_database\", \"\", \"main_frame\");" +
                                                        System.Environment.NewLine + "}" + System.Environment.NewLine +
                                                        "}" + System.Environment.NewLine + "}";

    private string mTeklaModelFolder = string.Empty;

    #endregion

    #region Constructors

    public BoltSetForm()
    {
      InitializeComponent();

      try
      {
        var model = new Tekla.Structures.Model.Model();

        // With a live model connection screwdb.lis is looked for in the model folder; without one,
        // or if the connection attempt throws, the shared application-data folder is used.
        if (model.GetConnectionStatus())
        {
          mTeklaModelFolder = model.GetInfo().ModelPath;
        }
        else
        {
          mTeklaModelFolder =
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
              "BrivoRix Ltd\\BIMReview\\");
        }
      }
      catch (System.Exception)
      {
        mTeklaModelFolder =
          Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
            "BrivoRix Ltd\\BIMReview\\");
      }

      string screwDbPath = Path.Combine(mTeklaModelFolder, "screwdb.lis");

      // Order matters: the file is exported before it is read, and saved sets are merged into the
      // type lists before those lists fill the combo columns, so every saved value is one of the
      // choices.
      ExportScrewDbLis(screwDbPath);

      ReadScrewDbLis(screwDbPath);

      ReadDefinedBoltSets();

      PopulateValueLists();
    }

    #endregion

    #region Methods

    private void ExportScrewDbLis(string screwdbPath)
    {
      // Nothing is exported when the file already exists, so an existing screwdb.lis is reused as
      // it is.
      if (File.Exists(screwdbPath) == false)
      {
        string macroDirectory = string.Empty;

        Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref macroDirectory);

        // XS_MACRO_DIRECTORY can list several folders separated by ';'. The macro is written in
        // each of their "modeling" folders that exists.
        string[] macroDirectories = macroDirectory.Split(new[] { ';' },
          System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string directory in macroDirectories)
        {
          string macroScript = Path.Combine(directory, "modeling\\Export Bolt Catalog.cs");

          if (File.Exists(macroScript))
          {
            // An older copy is removed first, and a new one is written only where a "modeling"
            // subfolder exists.
            File.Delete(macroScript);
          }

          if (Directory.Exists(Path.Combine(directory, "modeling")))
          {
            using (var streamWriter = new StreamWriter(macroScript, false))
            {
              streamWriter.Write(EXPORT_BOLT_CATALOG_MACRO);

              streamWriter.Close();
            }
          }
        }

        var exportBoltCatalogThread = new System.Threading.Thread(ExportBoltCatalog);
        // Start the thread.
        exportBoltCatalogThread.Start();
        // Join blocks the constructor until RunMacro returns on the worker thread.
        exportBoltCatalogThread.Join();
      }
    }

    public static void ExportBoltCatalog()
    {
      Tekla.Structures.Model.Operations.Operation.RunMacro("Export Bolt Catalog.cs");
    }

    private void ReadScrewDbLis(string screwdbPath)
    {
      if (File.Exists(screwdbPath))
      {
        // If the file is still absent after the export step, this is skipped and the form opens
        // anyway.
        mBoltWasherNutList = new ScrewDbLis(screwdbPath);
      }
    }

    private void PopulateValueLists()
    {
      // Called once, after ReadDefinedBoltSets, so the items are appended without clearing.
      mBoltWasherNutList.BoltTypes.ForEach(delegate(string boltType)
      {
        mBoltTypeNameColumn.Items.Add(boltType);
      });

      mBoltWasherNutList.WasherTypes.ForEach(delegate(string washerType)
      {
        mWasherTypeNameColumn.Items.Add(washerType);
      });

      mBoltWasherNutList.NutTypes.ForEach(delegate(string nutType)
      {
        mNutTypeNameColumn.Items.Add(nutType);
      });
    }

    private void ReadDefinedBoltSets()
    {
      string commonOutputFolder =
        Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
          "BrivoRix Ltd\\BIMReview\\");

      // The same folder WriteDefinedBoltSets saves to, independent of the folder used for
      // screwdb.lis.
      string boltSetsXmlPath = Path.Combine(commonOutputFolder, "Tekla\\Bolt.sets");

      if (File.Exists(boltSetsXmlPath))
      {
        XElement xmlFile = XElement.Load(boltSetsXmlPath);

        foreach (XElement element in xmlFile.Elements("BoltSet"))
        {
          // Type must hold at least three comma-separated parts in bolt, washer, nut order; e.g.
          // "M20,,N20" gives "M20", "" and "N20", so an empty washer stays an empty string.
          string[] typeSplit = element.Attribute("Type").Value.Split(',');

          mBoltSetGridView.Rows.Add(element.Attribute("Name").Value, typeSplit[0], typeSplit[1], typeSplit[2]);

          // Types not listed in screwdb.lis are added so the saved value can still be shown and
          // chosen.
          if (mBoltWasherNutList.BoltTypes.Contains(typeSplit[0]) == false)
          {
            mBoltWasherNutList.BoltTypes.Add(typeSplit[0]);
          }

          if (mBoltWasherNutList.WasherTypes.Contains(typeSplit[1]) == false)
          {
            mBoltWasherNutList.WasherTypes.Add(typeSplit[1]);
          }

          if (mBoltWasherNutList.NutTypes.Contains(typeSplit[2]) == false)
          {
            mBoltWasherNutList.NutTypes.Add(typeSplit[2]);
          }
        }
      }
    }

    private void WriteDefinedBoltSets()
    {
      string commonOutputFolder =
        Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
          "BrivoRix Ltd\\BIMReview\\");

      string teklaFolder = Path.Combine(commonOutputFolder, "Tekla\\");

      if (Directory.Exists(teklaFolder) == false)
      {
        Directory.CreateDirectory(teklaFolder);
      }

      var xmlFile = new XElement("BoltSets");

      foreach (DataGridViewRow row in mBoltSetGridView.Rows)
      {
        // Rows lacking a name, bolt or nut, including the grid's empty new row, are left out; a
        // missing washer is written as an empty middle part.
        if ((row.Cells[0].Value != null) && (row.Cells[1].Value != null) && (row.Cells[3].Value != null))
        {
          string type = string.Format("{0},{1},{2}", row.Cells[1].Value, (row.Cells[2].Value != null)? row.Cells[2].Value.ToString() : string.Empty,
            row.Cells[3].Value);

          var xml = new XElement("BoltSet");
          xml.Add(new XAttribute("Name", row.Cells[0].Value));
          xml.Add(new XAttribute("Type", type));
          xmlFile.Add(xml);
        }
      }

      // The whole file is rewritten from the grid on every save.
      xmlFile.Save(Path.Combine(teklaFolder, "Bolt.sets"));
    }

    private void SaveButton_Click(object sender, System.EventArgs e)
    {
      WriteDefinedBoltSets();
    }

    private void OKButton_Click(object sender, System.EventArgs e)
    {
      WriteDefinedBoltSets();
      // Setting DialogResult on a modally shown form closes it.
      DialogResult = DialogResult.OK;
    }
    #endregion
  }
}
