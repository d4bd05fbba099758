using System.Collections.Generic;

using Tekla.Structures.Plugins;

namespace BIMReview
{
  /// <summary>
  /// The import plugin takes no picked input; it imports the review file named in the dialog, or
  /// asks for one when no path is set.
  /// </summary>
  [Plugin("BIMReviewImport")]
  [PluginUserInterface("BIMReview.ImportPluginForm")]
  [InputObjectDependency(PluginBase.InputObjectDependency.NOT_DEPENDENT)]
  public class BIMReviewImportPlugin : PluginBase
  {
    #region Fields

    private readonly ImportStructuresData mInputData;

    #endregion

    #region Constructors

    public BIMReviewImportPlugin(ImportStructuresData data)
    {
      mInputData = data;
    }

    #endregion

    #region Methods

    public override List<InputDefinition> DefineInput()
    {
      return new List<InputDefinition>();
    }

    public override bool Run(List<InputDefinition> Input)
    {
      var import = new BIMReviewImport();

      if (string.IsNullOrEmpty(mInputData.input_file_path))
      {
        import.ImportStruWalkerFile();
      }
      else
      {
        import.ImportStruWalkerFile(mInputData.input_file_path);
      }

      return true;
    }

    #endregion
  }

  /// <summary>
  /// The import dialog's data: the review file to import, bound to the attribute "input_file_path".
  /// </summary>
  public class ImportStructuresData
  {
    [StructuresField("input_file_path")]
    public string input_file_path;
  }
}
