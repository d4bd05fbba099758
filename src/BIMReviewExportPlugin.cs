/*
 * Tekla Structures plugin that takes no model input and runs one export with the settings the
 * dialog wrote into the data object. Which export method runs depends on whether an output path
 * was given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Plugins;
using Tekla.Structures.Geometry3d;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using T3D = Tekla.Structures.Geometry3d;

namespace BIMReview
{
  [Plugin("BIMReviewExport")]
  [PluginUserInterface("BIMReview.ExportPluginForm")]
  [InputObjectDependency(PluginBase.InputObjectDependency.NOT_DEPENDENT)]
  public class BIMReviewExportPlugin : PluginBase
  {
    #region Fields

    private readonly ExportStructuresData mInputData;

    #endregion
 
    #region Constructors
    
    public BIMReviewExportPlugin(ExportStructuresData data)
    {
      mInputData = data;
    }

    #endregion
 
    #region Methods
    
    public override List<InputDefinition> DefineInput()
    {
      return new List<InputDefinition>(); // Empty list
    }

    public override bool Run(List<InputDefinition> Input)
    {
      try
      {
        var export = new BIMReviewExport();

        var fieldValues = mInputData.DataAsDictionary();
        
        // A null or empty path goes to ExportBIMReviewFile; any set path, such as the dialog
        // default "Model.bswx", goes to CreateBIMReviewModel.
        if(string.IsNullOrEmpty(mInputData.output_file_path))
        {
          export.ExportBIMReviewFile(fieldValues);
        }
        else
        {
          export.CreateBIMReviewModel(fieldValues);
        }
      }
      catch(Exception ex)
      {
        // A failure is shown as its full exception text, and Run still reports true to Tekla
        // Structures.
        MessageBox.Show(ex.ToString());
      }

      return true;
    }

    #endregion

    #region UserInterfaceDefinition
    
    public class UserInterfaceDefinition
    {
      /// <summary>
      /// Dialog definition with one tab holding a file-output attribute named output_file_path,
      /// which matches OutputFilePathKey so the chosen path reaches mInputData.
      /// </summary>
      public const String PluginInterface =
      "page(\"TeklaStructures\",\"\")\n" +
      "{\n" +
      "    plugin(1, BIMReviewExportPlugin)\n" +
      "    {\n" +
      "        tab_page(\"exporttest\", \"Export parameters\", 1)\n" +
      "        {\n" +
      "          attribute(\"output_file_path\", \"Output file path\", file_out, \"%s\", none, none, \"0.0\", \"0.0\")\n" +
      "           {\n" +
      "              value(\"Model.bswx\", 1)\n" +
      "           }\n" +
      "        }\n" +
      "    }\n" +
      "}\n";
    }
    
    #endregion
  }
}
