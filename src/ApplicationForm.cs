/*
 * Main window whose buttons start an export or an import; the export handler fills a new export
 * data object with fixed settings and passes its field dictionary to ExportBIMReviewFile.
 */
using System;
using System.Windows.Forms;

namespace BIMReview
{
  internal sealed partial class ApplicationForm : Form
  {
    public ApplicationForm()
    {
      InitializeComponent();
    }

    private void StruWalkerExportButton_Click(object sender, EventArgs e)
    {
      var export = new BIMReviewExport();

      var data = new ExportStructuresData();

      // Selected parts only and CAM files are on, drawings and Gantt charts are off;
      // output_file_path and the fields not set here keep their defaults.
      data.selected_parts_only = 1;
      data.export_drawings = 0;
      data.drawing_file_folder = String.Empty;
      data.export_cam_files = 1;
      data.cam_file_folder = String.Empty;
      data.export_gantt_charts = 0;
      data.plates_us_style = 0;
      data.plate_prefixes = string.Empty;
      data.new_prefix = string.Empty;

      export.ExportBIMReviewFile(data.DataAsDictionary());
    }

    private void StruWalkerImportButton_Click(object sender, EventArgs e)
    {
      var import = new BIMReviewImport();

      import.ImportStruWalkerFile();
    }

    private void BrivoRixDataButton_Click(object sender, EventArgs e)
    {
    }
  }
}
