/*
 * Exports the open Tekla Structures model into a StruWalker document and saves it as a zipped
 * .bswx. ExportBIMReviewFile asks for a path and a format version, then hands the options
 * dictionary to CreateBIMReviewModel. CreateBIMReviewModel copies the options into fields,
 * connects to the model, can run full numbering, builds a document with one model and calls
 * ProcessTeklaModel. ProcessTeklaModel sends each model object to a handler chosen by its type and
 * groups tasks and task dependencies into shared collections. Only after that walk does it cut
 * complex bolt holes and roll entity area, volume and weight up into their assemblies, and the
 * hole step uses the mBoltHoleManager that CreateBIMReviewModel creates beforehand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Fabrication;
using AC.Applications.StruWalker.Controls.Report;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.StruCad;
using AC.Shared.Utility;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using TeklaGeometry = Tekla.Structures.Geometry3d;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Set from the "plates_us_style" option: any value above zero turns it on.
        /// </summary>
        private bool mExportUSStylePlateProfiles;
        /// <summary>
        /// Set only when a "new_prefix" option exists and is not blank, so otherwise it keeps
        /// whatever value it already had.
        /// </summary>
        private string mNewPlatePrefix;
        /// <summary>
        /// Set from the "split_bolts" option, where any value above zero means true.
        /// </summary>
        private bool mSplitBolts;
        private bool mShowInchMarkInProfileActive;
        /// <summary>
        /// Set from the "invalid_chars" option, where any value above zero means true.
        /// </summary>
        private bool mReplaceInvalidProfileChars;
        /// <summary>
        /// Created per export from the connected model; ProcessBoltHoles asks it for each part's
        /// hole groups after it resolves complex holes.
        /// </summary>
        private BoltHoleManager mBoltHoleManager;
        private ProfileData mProfileData;
        private BoltLogic mBoltLogic;

        /// <summary>
        /// Version of the file format
        /// </summary>
        public static byte? BIMReviewFileVersion { get; set; }

        /// <summary>
        /// Integer-keyed set that is separate from mPartMap and mAssemblyMap.
        /// </summary>
        private HashSet<int> mBoltMap = new HashSet<int>();
        /// <summary>
        /// Parts keyed by integer; ProcessBoltHoles walks these keys and uses the same key to fetch
        /// hole groups from mBoltHoleManager.
        /// </summary>
        private Dictionary<int, Entity> mPartMap = new Dictionary<int, Entity>();
        private Dictionary<int, AC.Applications.StruWalker.Controls.Assembly> mAssemblyMap = new Dictionary<int, AC.Applications.StruWalker.Controls.Assembly>();
        private List<string> mGridLineLabels = new List<string>();
        private List<string> mGridLevelLabels = new List<string>();
        /// <summary>
        /// Filled by splitting the "plate_prefixes" option on commas with empty entries dropped, so
        /// "PL,,FL" gives two prefixes.
        /// </summary>
        private List<string> mPlateProfilePrefixes = new List<string>();
        /// <summary>
        /// Starts as '~' but CreateBIMReviewModel replaces it with an entry of SubstituteChars
        /// chosen by the "replacement_char" option.
        /// </summary>
        private char mSubstituteProfileChar = '~';
        private UserAttributeLogic mUserAttributeLogic = new UserAttributeLogic();

        /// <summary>
        /// Template attribute names for drawing name, revision number and mark, title and user
        /// fields 1 to 9.
        /// </summary>
        private System.Collections.ArrayList DrawingTemplateNames = new System.Collections.ArrayList
        {
            "DRAWING.NAME_BASE",
            "DRAWING.REVISION.NUMBER",
            "DRAWING.REVISION.MARK",
            "DRAWING.TITLE",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_1",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_2",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_3",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_4",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_5",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_6",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_7",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_8",
            "DRAWING.USERDEFINED.DRAWING_USERFIELD_9"
        };

        /// <summary>
        /// Several report-style keys map to one template name, so "REV", "REVISION" and
        /// "DRAWING_REVISION" all give DRAWING.REVISION.NUMBER. The parameterless
        /// NameValueCollection compares keys without regard to case.
        /// </summary>
        private System.Collections.Specialized.NameValueCollection TemplateNameReportKeyMap = new System.Collections.Specialized.NameValueCollection
        {
            { "NAME", "DRAWING.NAME_BASE" },
            { "DRAWING_NAME", "DRAWING.NAME_BASE" },
            { "REVISION", "DRAWING.REVISION.NUMBER" },
            { "DRAWING_REVISION", "DRAWING.REVISION.NUMBER" },
            { "REV", "DRAWING.REVISION.NUMBER" },
            { "REV_MARK", "DRAWING.REVISION.MARK" },
            { "REVISION_MARK", "DRAWING.REVISION.MARK" },
            { "DRAWING_REVISION_MARK", "DRAWING.REVISION.MARK" },
            { "TITLE", "DRAWING.TITLE" },
            { "DRAWING_TITLE", "DRAWING.TITLE" },
            { "UDA:DRAWING_USERFIELD_1", "DRAWING.USERDEFINED.DRAWING_USERFIELD_1" },
            { "UDA:DRAWING_USERFIELD_2", "DRAWING.USERDEFINED.DRAWING_USERFIELD_2" },
            { "UDA:DRAWING_USERFIELD_3", "DRAWING.USERDEFINED.DRAWING_USERFIELD_3" },
            { "UDA:DRAWING_USERFIELD_4", "DRAWING.USERDEFINED.DRAWING_USERFIELD_4" },
            { "UDA:DRAWING_USERFIELD_5", "DRAWING.USERDEFINED.DRAWING_USERFIELD_5" },
            { "UDA:DRAWING_USERFIELD_6", "DRAWING.USERDEFINED.DRAWING_USERFIELD_6" },
            { "UDA:DRAWING_USERFIELD_7", "DRAWING.USERDEFINED.DRAWING_USERFIELD_7" },
            { "UDA:DRAWING_USERFIELD_8", "DRAWING.USERDEFINED.DRAWING_USERFIELD_8" },
            { "UDA:DRAWING_USERFIELD_9", "DRAWING.USERDEFINED.DRAWING_USERFIELD_9" }
        };

        /// <summary>
        /// Clears the collections that the export fills, so that a new exporter starts with none of
        /// their earlier entries.
        /// </summary>
        public BIMReviewExport()
        {
            ProcessedAssemblyIDs.Clear();
            PositionEntityMap.Clear();
            PositionAssemblyMap.Clear();
            TeklaTaskDependencies.Clear();
            TeklaScenarioTaskMap.Clear();
        }

        internal void ExportBIMReviewFile(Dictionary<string, object> options)
        {
            // The using block disposes the dialog once the export returns or throws.
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                //Use the filter Index to provide a selector for either version 8, 6 or 8.2
                saveDialog.Filter = StruCadSystemStrings.StruWalkerFileCaption
                    + " V8 (*.bswx)|*.bswx|" + StruCadSystemStrings.StruWalkerFileCaption
                    + " V6 (*.bswx)|*.bswx|" + StruCadSystemStrings.StruWalkerFileCaption
                    + " V8.2 (*.bswx)|*.bswx";

                // On cancel nothing is exported and BIMReviewFileVersion keeps its earlier value.
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // FilterIndex counts from 1 in the filter order: 1 (V8) sets 14, 2 (V6) sets
                    // 4, and any other index, which is V8.2, sets 15.
                    if (saveDialog.FilterIndex == 1)
                    {
                        BIMReviewFileVersion = 14;
                    }
                    else if (saveDialog.FilterIndex == 2)
                    {
                        BIMReviewFileVersion = 4;
                    }
                    else
                    {
                        BIMReviewFileVersion = 15;
                    }
                    // CreateBIMReviewModel reads this key only when it serializes the document, so
                    // a direct caller must supply it too.
                    options["output_file_path"] = saveDialog.FileName;

                    CreateBIMReviewModel(options);
                }
            }
        }

        /// <summary>
        /// Every option except "new_prefix" is read with a direct key lookup, and the flags are
        /// unboxed with (int) casts, so each key must be present and those values must be boxed
        /// ints. Returns false when the model is not connected or processing fails, and the
        /// document is still written whenever processing itself returns false.
        /// </summary>
        internal bool CreateBIMReviewModel(Dictionary<string, object> options)
        {
            bool success = true;

            mExportUSStylePlateProfiles = (int)options["plates_us_style"] > 0;
            mPlateProfilePrefixes = options["plate_prefixes"].ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (options.ContainsKey("new_prefix") &&
                !string.IsNullOrWhiteSpace(options["new_prefix"].ToString()))
            {
                mNewPlatePrefix = options["new_prefix"].ToString();
            }

            mSplitBolts = (int)options["split_bolts"] > 0;
            mReplaceInvalidProfileChars = (int)options["invalid_chars"] > 0;
            // A negative index falls back to the first substitute; for example 2 selects
            // SubstituteChars[2].
            mSubstituteProfileChar = ((int)options["replacement_char"] >= 0) ? SubstituteChars[(int)options["replacement_char"]] : SubstituteChars[0];

            // The finally block below disposes the form, which also covers the early returns taken
            // on connection failure.
            var progressBar = new ProgressForm("Exporting BIMReview model, please wait");
            try
            {
                // Uses the host process's main window as the owner, so the progress form stays
                // above it.
                var mainWindow = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                progressBar.Show(mainWindow);
                progressBar.Show();
                Tekla.Structures.Model.Model teklaModel;

                try
                {
                    teklaModel = new Tekla.Structures.Model.Model();
                    // With no live connection the method returns false without a message and
                    // without writing anything.
                    if (!teklaModel.GetConnectionStatus())
                    {
                        success = false;
                        return success;
                    }
                }
                catch (Exception connection)
                {
                    MessageBox.Show(connection.Message);
                    success = false;
                    return success;
                }

                progressBar.UpdateProgress(1);

                // Answering Yes runs full numbering before any objects are read, so marks and
                // positions come from the renumbered model.
                var result = MessageBox.Show(BIMReviewStrings.NumberingPromptCaption, "BIMReview", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    Tekla.Structures.ModelInternal.Operation.dotStartAction("FullNumbering", "");
                }

                progressBar.UpdateProgress(2);

                // The model GUID comes from a project user property; when it is absent the
                // document gets an empty ModelID on the next lines.
                var modelID = default(string);
                if (teklaModel.GetProjectInfo() != null)
                {
                    teklaModel.GetProjectInfo().GetUserProperty("GUID", ref modelID);
                }

                // If no version was chosen, which happens when this method is called without the
                // dialog, the document is created with version 8.
                var struwalkerDocument = new StruWalkerDocument(BIMReviewFileVersion ?? (byte)8);
                struwalkerDocument.ModelID = modelID ?? string.Empty;
                struwalkerDocument.AmbientColor = Color.FromArgb(64, 64, 64);

                struwalkerDocument.AddModel(new StruWalkerModel(StruWalkerModel.ModelSource.TeklaStructures));

                // Attribute definitions are registered on the single model before any object is
                // processed.
                CreateAttributeDefinitions(struwalkerDocument.Models.First());

                var weldSymbolsAsAISC = false;
                // The weld standard is set only when the advanced option can be read: true gives
                // AISC and false gives ISO.
                if (TeklaStructuresSettings.GetAdvancedOption("XS_AISC_WELD_MARK", ref weldSymbolsAsAISC))
                {
                    struwalkerDocument.Models.First().WeldStandard = weldSymbolsAsAISC
                        ? AC.Applications.StruWalker.Controls.Welding.Weld.WeldStandard.AISC
                        : AC.Applications.StruWalker.Controls.Welding.Weld.WeldStandard.ISO;
                }

                struwalkerDocument.Models.First().Name = teklaModel.GetInfo().ModelName;
                // A fresh GUID is assigned only when the model has no identifier yet.
                if (string.IsNullOrEmpty(struwalkerDocument.Models.First().Identifier))
                {
                    struwalkerDocument.Models.First().Identifier = Guid.NewGuid().ToString();
                }

                progressBar.UpdateProgress(5);

                var unitsString = default(string);
                TeklaStructuresSettings.GetAdvancedOption("XS_IMPERIAL", ref unitsString);
                // Imperial is chosen only when XS_IMPERIAL equals "true" ignoring case, so "TRUE"
                // gives Imperial and "1" or an empty value gives Metric.
                struwalkerDocument.Units = !string.IsNullOrEmpty(unitsString) && unitsString.ToLower() == "true" ? UnitsOfMeasurement.Imperial : UnitsOfMeasurement.Metric;

                TeklaStructuresSettings.GetAdvancedOption("XSR_SHOW_INCH_MARK_IN_PROFILE_NAMES", ref mShowInchMarkInProfileActive);

                mBoltLogic = new BoltLogic();
                mBoltHoleManager = new BoltHoleManager(teklaModel);
                mProfileData = new ProfileData();

                // The drawing settings are set before the walk.
                AttachDrawingsChecked = (int)options["export_drawings"] > 0;
                DrawingOutputFolder = options["drawing_file_folder"].ToString();
                // The same selection flag is used again below for the CAM export, so both cover
                // the same objects.
                success = ProcessTeklaModel(teklaModel, struwalkerDocument.Models.First(), (int)options["selected_parts_only"] > 0, progressBar);
                // The model transform is set to identity after processing.
                struwalkerDocument.Models.First().ModelTransform = Matrix4.Identity;

                if ((int)options["export_cam_files"] > 0)
                {
                    CreateAndAttachCamFiles(teklaModel, struwalkerDocument.Models.First(), (int)options["selected_parts_only"] > 0, options["cam_file_folder"].ToString());
                }
                progressBar.UpdateProgress(10);

                if ((int)options["export_gantt_charts"] > 0)
                {
                    CreateGanttCharts(teklaModel, struwalkerDocument.Models.First());
                }
                progressBar.UpdateProgress(5);

                // Duplicate marks only raise a warning and do not change the result.
                VerifyMarksForStruMIS(struwalkerDocument.Models.First());

                try
                {
                    // XS_GRID_COLOR is read as three space-separated fractions; "0.5 0 1" gives
                    // 127, 0, 255 because 127.5 is truncated.
                    var gridColorString = default(string);
                    TeklaStructuresSettings.GetAdvancedOption("XS_GRID_COLOR", ref gridColorString);
                    var gridColorParts = gridColorString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    int red = (int)(255f * float.Parse(gridColorParts[0], CultureInfo.InvariantCulture));
                    int green = (int)(255f * float.Parse(gridColorParts[1], CultureInfo.InvariantCulture));
                    int blue = (int)(255f * float.Parse(gridColorParts[2], CultureInfo.InvariantCulture));

                    struwalkerDocument.GridColor = Color.FromArgb(red, green, blue);
                }
                catch
                {
                    struwalkerDocument.GridColor = Color.Black;
                }
                struwalkerDocument.DisplayGrid = true;

                // The document is written even when processing returned false, and only the
                // message that follows differs.
                struwalkerDocument.SerializeToFile(options["output_file_path"].ToString(),
                    StruWalkerDocument.FileFormat.Zip,
                    new AdditionalSerialisedData()
                );
                if (success)
                {
                    MessageBox.Show($"{BIMReviewStrings.ExportCompleteCaption} : {options["output_file_path"].ToString()}");
                }
                else
                {
                    MessageBox.Show(BIMReviewStrings.ExportFailedCaption);
                }
            }
            finally
            {
                progressBar?.Dispose();
            }
            return success;
        }

        /// <summary>
        /// Counts assembly marks that are also entity marks, using MarkEqualityComparer for
        /// equality. Entity marks are collected first; then each distinct assembly mark is tried
        /// once against that set. With entity marks P1 and P2 and assembly marks A1, A1 and P1, the
        /// count is 1.
        /// </summary>
        private void VerifyMarksForStruMIS(StruWalkerModel struwalkerModel)
        {
            var currentVal = default(string);

            //build the hashset for main marks
            var markHashSet = new HashSet<string>(new MarkEqualityComparer());
            foreach (var entity in struwalkerModel.Entities)
            {
                if (entity.GetAttribute("Mark", out currentVal))
                {
                    markHashSet.Add(currentVal);
                }
            }

            var duplicateCount = default(int);
            var subMarkHashSet = new HashSet<string>(new MarkEqualityComparer());
            foreach (var assembly in struwalkerModel.Assemblies)
            {
                if (assembly.GetAttribute("Mark", out currentVal))
                {
                    // The subMarkHashSet check stops an assembly mark that repeats among
                    // assemblies from being counted more than once.
                    if (subMarkHashSet.Add(currentVal))
                    {
                        if (!markHashSet.Add(currentVal))
                        {
                            duplicateCount++;
                        }
                    }
                }
            }

            if (duplicateCount > 0)
            {
                MessageBox.Show(BIMReviewStrings.DuplicateMarksWarningCaption);
            }
        }

        /// <summary>
        /// Returns false only when an exception other than ApplicationException or
        /// InvalidCastException escapes; the message is shown and the bolt-hole and weight steps
        /// are skipped.
        /// </summary>
        internal bool ProcessTeklaModel(Tekla.Structures.Model.Model teklaModel, StruWalkerModel struwalkerModel, bool selectedObjectsOnly, ProgressForm progressForm)
        {
            //Load custom attributes to be mapped to BIMReview from the model xml
            mUserAttributeLogic.LoadExportAttributesFromFile(teklaModel.GetInfo().ModelPath);
            //Load custom property mapping
            mUserAttributeLogic.LoadExportPropertiesFromFile(teklaModel.GetInfo().ModelPath);

            ModelObjectEnumerator objectEnum = null;
            // Selected mode takes the current UI selection, and it may contain objects of any
            // type; full mode asks only for the listed types.
            if (selectedObjectsOnly)
            {
                var selector = new Tekla.Structures.Model.UI.ModelObjectSelector();
                objectEnum = selector.GetSelectedObjects();
            }
            else
            {
                var selector = teklaModel.GetModelObjectSelector();
                //We need to add supported types so we don't miss objects in the selection passed to the exporter
                //This is only noticeable when selected objects are passed in as if you export a fully numbered model, it will all be in the select
                objectEnum = selector.GetAllObjectsWithType(new[] { typeof(Part), typeof(Tekla.Structures.Model.Assembly), typeof(BoltGroup), typeof(BaseWeld), typeof(Reinforcement), typeof(GridPlane), typeof(Tekla.Structures.Model.Grid), typeof(Task), typeof(TaskDependency) });
            }

            var processedObjects = 0;
            // Adding 1 keeps the divisor at 1 or more, so the modulo below never divides by zero.
            // With 1500 objects it is 21, which gives about 71 progress steps; with 10 objects
            // every object reports progress.
            var progressCounter = (objectEnum.GetSize() / 75) + 1;

            try
            {
                while (objectEnum.MoveNext())
                {
                    try
                    {
                        // The first matching type wins. Objects of other types are ignored but
                        // still counted for progress.
                        if (objectEnum.Current is Part)
                        {
                            ProcessPart((objectEnum.Current as Part), struwalkerModel, teklaModel);
                        }
                        else if (objectEnum.Current is Tekla.Structures.Model.Assembly)
                        {
                            ProcessAssembly((objectEnum.Current as Tekla.Structures.Model.Assembly), struwalkerModel, teklaModel);
                        }
                        else if (objectEnum.Current is BaseWeld)
                        {
                            ProcessWeld((objectEnum.Current as BaseWeld), struwalkerModel, teklaModel);
                        }

                        //We now process all Bolts in the loop, not later
                        else if (objectEnum.Current is BoltGroup)
                        {
                            ProcessBoltGroup((objectEnum.Current as BoltGroup), struwalkerModel, teklaModel);
                        }
                        else if (objectEnum.Current is GridPlane)
                        {
                            ProcessGridPlane((objectEnum.Current as GridPlane), struwalkerModel);
                        }
                        else if (objectEnum.Current is Tekla.Structures.Model.Grid)
                        {
                            ProcessGrid((objectEnum.Current as Tekla.Structures.Model.Grid), struwalkerModel);
                        }
                        else if (objectEnum.Current is Task)
                        {
                            // Tasks are grouped by scenario ID, and a task with no scenario is
                            // dropped.
                            var currentTask = objectEnum.Current as Task;
                            if (currentTask != null && currentTask.Scenario != null)
                            {
                                if (TeklaScenarioTaskMap.ContainsKey(currentTask.Scenario.Identifier.ID))
                                {
                                    TeklaScenarioTaskMap[currentTask.Scenario.Identifier.ID].Add(currentTask);
                                }
                                else
                                {
                                    var taskList = new List<Task> { currentTask };
                                    TeklaScenarioTaskMap.Add(currentTask.Scenario.Identifier.ID, taskList);
                                }
                            }
                        }
                        else if (objectEnum.Current is TaskDependency)
                        {
                            TeklaTaskDependencies.Add(objectEnum.Current as TaskDependency);
                        }
                    }
                    catch (ApplicationException)
                    {
                        continue;
                    }
                    catch (InvalidCastException)
                    {
                        continue;
                    }

                    ++processedObjects;

                    if ((processedObjects % progressCounter) == 0)
                    {
                        progressForm.UpdateProgress(1);
                    }
                }

                // Runs after the loop so that every part and bolt group has been seen before
                // complex holes are resolved and cut.
                ProcessBoltHoles();

                // Runs last so that the totals include attributes set during the walk.
                RecalculateAssemblyAreaVolumeWeight(struwalkerModel);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// For each assembly, adds up the area, volume and weight of its own entities and of the
        /// entities in all child assemblies found recursively. An entity without an attribute adds
        /// 0. An assembly with entities of 10 kg and 5 kg and one child holding 3 kg gets 18 kg.
        /// </summary>
        private void RecalculateAssemblyAreaVolumeWeight(StruWalkerModel struwalkerModel)
        {
            var areaDefinition = struwalkerModel.GetAttributeDefinition(AreaAttributeKey);
            var volumeDefinition = struwalkerModel.GetAttributeDefinition(VolumeAttributeKey);
            var weightDefinition = struwalkerModel.GetAttributeDefinition(WeightAttributeKey);

            foreach (var assembly in struwalkerModel.Assemblies)
            {
                var totalArea = 0.0; //Store Area in mm
                var totalVol = 0.0; //Store Volume in mm
                var totalWeight = 0.0; //Store Weight in Kg

                foreach (var entity in assembly.Entities)
                {
                    totalArea += entity.Attributes.ContainsKey(areaDefinition) ? ((Area)entity.Attributes[areaDefinition]).MillimetersSquared : 0.0;
                    totalVol += entity.Attributes.ContainsKey(volumeDefinition) ? ((Volume)entity.Attributes[volumeDefinition]).MillimetersCubed : 0.0;
                    totalWeight += entity.Attributes.ContainsKey(weightDefinition) ? ((Mass)entity.Attributes[weightDefinition]).Kilograms : 0.0;
                }
                foreach (var childAssembly in assembly.GetChildAssemblies(recursive: true))
                {
                    var childTotalArea = 0.0; //Store Area in mm
                    var childTotalVol = 0.0; //Store Volume in mm
                    var childTotalWeight = 0.0; //Store Weight in Kg

                    foreach (var entity in childAssembly.Entities)
                    {
                        childTotalArea += entity.Attributes.ContainsKey(areaDefinition) ? ((Area)entity.Attributes[areaDefinition]).MillimetersSquared : 0.0;
                        childTotalVol += entity.Attributes.ContainsKey(volumeDefinition) ? ((Volume)entity.Attributes[volumeDefinition]).MillimetersCubed : 0.0;
                        childTotalWeight += entity.Attributes.ContainsKey(weightDefinition) ? ((Mass)entity.Attributes[weightDefinition]).Kilograms : 0.0;
                    }
                    totalArea += childTotalArea;
                    totalVol += childTotalVol;
                    totalWeight += childTotalWeight;
                }


                // The totals overwrite whatever values the assembly already held for these keys.
                assembly.SetAttribute(AreaAttributeKey, (Area)totalArea);
                assembly.SetAttribute(VolumeAttributeKey, (Volume)totalVol);
                assembly.SetAttribute(WeightAttributeKey, (Mass)totalWeight);
            }
        }

        /// <summary>
        /// Cuts each hole that is not eliminated into the solid. Hole points and axes are taken
        /// from model space into the part's local space through the inverse of the part transform,
        /// and each hole is drilled between a start disc and an end disc.
        /// </summary>
        private void ProcessSolidHoles(BrepSolid struwalkerSolid, Matrix4 partTransform, HoleGroupCollection holeGroupCollection)
        {
            var modelToPart = default(Matrix4);
            partTransform.GetInverseAffine(out modelToPart);

            foreach (var holeGroup in holeGroupCollection.HoleCollections.Values)
            {
                var holeOriginalCoords = holeGroup.BoltGroupCoords;

                foreach (var sourceHole in holeGroup)
                {
                    if (!sourceHole.Eliminated)
                    {
                        // Only the 3x3 part of the inverse is applied to directions, so they are
                        // rotated but not moved.
                        var holeZAxis = modelToPart.Matrix3 * ConvertDirection(holeOriginalCoords.AxisZ());
                        var holeStart = modelToPart * ConvertPosition(sourceHole.StartPoint);
                        var holeEnd = modelToPart * ConvertPosition(sourceHole.EndPoint);

                        var drillHole = new Drill.Hole(Drill.Hole.HoleShape.Round, holeStart, holeZAxis, holeGroup.Radius);
                        var endHole = new Drill.Hole(Drill.Hole.HoleShape.Round, holeEnd, holeZAxis, holeGroup.Radius);

                        if (holeGroup.SlotDefinition == null)
                        {
                            // A countersunk round hole gets an end disc of half radius, so the cut
                            // narrows from start to end.
                            if (holeGroup.Countersunk)
                            {
                                endHole.Radius = 0.5 * endHole.Radius;
                            }
                        }
                        else
                        {
                            if (holeGroup.SlotDefinition.Shape == SlotDefinition.ShapeEnum.Square)
                            {
                                drillHole.Shape = Drill.Hole.HoleShape.Square;
                            }

                            // The slot runs along the bolt group's X or Y axis and its vector
                            // length is the slot length; any other direction leaves SlotVector as
                            // it was.
                            if (holeGroup.SlotDefinition.Direction == SlotDefinition.DirectionEnum.X)
                            {
                                drillHole.SlotVector = holeGroup.SlotDefinition.Length * (modelToPart.Matrix3 * ConvertDirection(holeOriginalCoords.AxisX));
                            }
                            else if (holeGroup.SlotDefinition.Direction == SlotDefinition.DirectionEnum.Y)
                            {
                                drillHole.SlotVector = holeGroup.SlotDefinition.Length * (modelToPart.Matrix3 * ConvertDirection(holeOriginalCoords.AxisY));
                            }

                            // For slots, both discs take the slot shape, vector and half-width.
                            drillHole.Radius = holeGroup.SlotDefinition.HalfWidth;
                            endHole.Shape = drillHole.Shape;
                            endHole.SlotVector = drillHole.SlotVector;
                            endHole.Radius = drillHole.Radius;
                        }

                        Drill.DrillHole(struwalkerSolid, drillHole, endHole, false);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves complex holes once, then re-cuts only the parts whose hole groups contain
        /// complex holes. Each such part's body is extracted as a brep, drilled in part space, and
        /// stored back as the body's source solid. Other parts keep their body unchanged.
        /// </summary>
        private void ProcessBoltHoles()
        {
            mBoltHoleManager.ResolveComplexHoles();

            foreach (var struwalkerPartKey in mPartMap.Keys)
            {
                var holeGroupCollection = mBoltHoleManager.GetHoleGroupCollection(struwalkerPartKey);
                if (holeGroupCollection.ContainsComplex)
                {
                    var struwalkerPart = default(Entity);
                    // The lookup is done again with TryGetValue even though the key comes from
                    // mPartMap.Keys.
                    if (mPartMap.TryGetValue(struwalkerPartKey, out struwalkerPart))
                    {
                        var struwalkerSolid = struwalkerPart.Body.ExtractBrepSolid();
                        ProcessSolidHoles(struwalkerSolid, struwalkerPart.EntityTransform, holeGroupCollection);
                        struwalkerPart.Body.SourceSolid = struwalkerSolid;
                    }
                }
            }
        }
    }
}
