/*
 * Keeps each caption as a public const string in one static class; const values are copied into
 * the code that reads them, so another assembly sees a changed text only once rebuilt.
 */
namespace BIMReview
{
    /// <summary>
    /// The captions and messages the dialogs and the export show.
    /// </summary>
    internal static class BIMReviewStrings
    {
        public const string OutputFilePathCaption = "Output file path";
        public const string InputFilePathCaption = "Input file path";
        public const string SelectedObjectsOnlyCaption = "Selected objects only";
        public const string AttachDXFFilesCaption = "Attach drawing files";
        public const string DXFFileFolderCaption = "Drawing file folder";
        public const string AttachNCFilesCaption = "Attach NC files";
        public const string NCFileFolderCaption = "NC file folder";
        public const string AttachGanttChartsCaption = "Attach Gantt charts";
        /// <summary>
        /// Phrased as a yes/no question, unlike the other captions.
        /// </summary>
        public const string NumberingPromptCaption = "The model numbering may be out of date. Run full numbering before the export?";
        public const string ExportCompleteCaption = "Export complete";
        public const string ExportFailedCaption = "Export failed";
        public const string DuplicateMarksWarningCaption = "Some marks are used by more than one object. Check the numbering of the model.";
        public const string PlannedCaption = "Planned";
        /// <summary>
        /// Begins with a space and carries its own parentheses, so it can be appended straight
        /// after a name with no separator.
        /// </summary>
        public const string SetCaption = " (Set)";
    }
}
