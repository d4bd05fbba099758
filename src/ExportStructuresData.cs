/*
 * Settings carrier for the export plugin: each public field is tagged with a Tekla Structures
 * plugin attribute name, and DataAsDictionary turns the tagged fields into a name-to-value map for
 * the export code. The key constants hold the same names as the attributes.
 */
using System.Collections.Generic;
using System.Reflection;

using Tekla.Structures.Plugins;

namespace BIMReview
{
  public class ExportStructuresData
  {
    /// <summary>
    /// Each value must stay equal to the attribute name the dialog uses; OutputFilePathKey matches
    /// the attribute in the plugin's interface definition.
    /// </summary>
    public const string OutputFilePathKey = "output_file_path";
    public const string SelectedPartsKey = "selected_parts_only";
    public const string ExportDrawingsKey = "export_drawings";
    public const string DrawingFileFolderKey = "drawing_file_folder";
    public const string ExportCamFilesKey = "export_cam_files";
    public const string CamFileFolderKey = "cam_file_folder";
    public const string ExportGanttChartsKey = "export_gantt_charts";
    public const string PlatesUsStyleKey = "plates_us_style";
    public const string PlatePrefixKey = "plate_prefixes";
    public const string NewPlatePrefixKey = "new_prefix";
    public const string SplitBoltsKey = "split_bolts";
    public const string ReplaceInvalidProfileCharsKey = "invalid_chars";
    public const string ReplacementCharKey = "replacement_char";

    [StructuresField(OutputFilePathKey)]
    public string output_file_path;
    [StructuresField(SelectedPartsKey)]
    public int selected_parts_only;
    [StructuresField(ExportDrawingsKey)]
    public int export_drawings;
    [StructuresField(DrawingFileFolderKey)]
    public string drawing_file_folder;
    [StructuresField(ExportCamFilesKey)]
    public int export_cam_files;
    [StructuresField(CamFileFolderKey)]
    public string cam_file_folder;
    [StructuresField(ExportGanttChartsKey)]
    public int export_gantt_charts;
    [StructuresField(PlatesUsStyleKey)]
    public int plates_us_style;
    [StructuresField(PlatePrefixKey)]
    public string plate_prefixes;
    [StructuresField(NewPlatePrefixKey)]
    public string new_prefix;
    [StructuresField(SplitBoltsKey)]
    public int split_bolts;
    [StructuresField(ReplaceInvalidProfileCharsKey)]
    public int invalid_chars;
    [StructuresField(ReplacementCharKey)]
    public int replacement_char;

    public Dictionary<string, object> DataAsDictionary()
    {
      var fields = new Dictionary<string, object>();

      // GetFields also returns the public const key strings; they carry no StructuresField
      // attribute, so the check below skips them.
      var fieldInfos = typeof(ExportStructuresData).GetFields();
      
      foreach(FieldInfo fieldInfo in fieldInfos)
      {
        var objectAttributes = fieldInfo.GetCustomAttributes(typeof(StructuresFieldAttribute), false);
        
        if(objectAttributes.Length > 0)
        {
          var objectAttribute = (StructuresFieldAttribute)objectAttributes[0];

          // Keys come from the attribute, not the field name; values are the boxed ints or
          // strings, with unset strings stored as null. Two fields tagged with the same name would
          // make Add throw.
          fields.Add(objectAttribute.AttributeName, fieldInfo.GetValue(this));
        }
      }
      
      return fields;
    }
  }

}
