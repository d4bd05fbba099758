using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BIMReview
{
  /// <summary>
  /// Edits the list of user-defined attributes (BIMReviewExportAttributes.xml) or of report
  /// properties (BIMReviewExportReportProperties.xml) in the open model's folder, which the next
  /// export reads.
  /// </summary>
  public partial class UserAttributesForm : Form
  {
    #region Fields

    private readonly string mFilePath;

    #endregion

    #region Constructors

    public UserAttributesForm(bool reportProperties)
    {
      InitializeComponent();

      string modelFolder = new Tekla.Structures.Model.Model().GetInfo().ModelPath;
      Dictionary<string, Tuple<string, string>> entries;

      if (reportProperties)
      {
        Text = "Report Properties";
        mFilePath = Path.Combine(modelFolder, "BIMReviewExportReportProperties.xml");
        entries = UserAttributeLogic.LoadBIMReviewExportPropertiesFile(modelFolder);
      }
      else
      {
        mFilePath = Path.Combine(modelFolder, "BIMReviewExportAttributes.xml");
        entries = UserAttributeLogic.LoadBIMReviewExportAttributesFile(modelFolder);
      }

      // An empty data type is read as text by the export, so it is shown as "Text".
      foreach (var entry in entries)
      {
        mAttributesGridView.Rows.Add(entry.Key, entry.Value.Item1, entry.Value.Item2 == string.Empty ? "Text" : entry.Value.Item2);
      }
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Saves every row with a key as an Attribute element, the form the loaders read, and closes.
    /// </summary>
    private void OKButton_Click(object sender, EventArgs e)
    {
      var attributes = new XElement("Attributes");

      foreach (DataGridViewRow row in mAttributesGridView.Rows)
      {
        if (!string.IsNullOrWhiteSpace(row.Cells[0].Value as string))
        {
          attributes.Add(new XElement("Attribute",
            new XAttribute("Key", row.Cells[0].Value),
            new XAttribute("DisplayName", row.Cells[1].Value ?? row.Cells[0].Value),
            new XAttribute("DataType", row.Cells[2].Value ?? "Text")));
        }
      }

      attributes.Save(mFilePath);
      Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    #endregion
  }
}
