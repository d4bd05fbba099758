#region Using Directives
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Diagnostics;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using System.Drawing;

using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

using Tekla.Structures.Catalogs;
using Tekla.Structures.Model.Catalogs;

using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;

using PointGeom = Tekla.Structures.Geometry3d.Point;
using Diag = System.Diagnostics;

using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.Utility;

using AC.Applications.StruWalker.Controls;

using IfcProcess = ACELibrary.Processes.IfcProcessInterface;
#endregion

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Overwritten from the calendar in CreateGanttCharts before any task duration is worked
        /// out. It is static, so the last calendar read stays in effect.
        /// </summary>
        private static double HoursInWorkingDay = 8.0;

        // STrings used during parsing, that need to be substituted for the "_" character
        private static readonly char[] SubstituteChars = new char[] { '~', '-', '_' };

        /// <summary>
        /// Of singular concern is whether the model's drawings should be searched for and attached to the entities.
        /// If the user selects this, this member will be true.
        /// </summary>
        private static bool AttachDrawingsChecked = false;

        /// <summary>
        /// This is the other variable of concern. This is the fully qualified path of the folder that contains
        /// the drawings for the model.
        /// </summary>
        private static string DrawingOutputFolder = string.Empty;

        /// <summary>
        /// List used to store the IDs of the assemblies for assemblies which have already been processed. This
        /// is essential so that duplicate processing is avoided and performance is maximised.
        /// </summary>
        private static List<int> ProcessedAssemblyIDs = new List<int>();

        /// <summary>
        /// This is the Dictionary that is built up to relate the positions of entities to each other
        /// </summary>
        private static Dictionary<string, List<Entity>> PositionEntityMap = new Dictionary<string, List<Entity>>();

        /// <summary>
        /// This is the Dictionary that is built up to relate the positions of assemblies to each other
        /// </summary>
        private static Dictionary<string, List<AC.Applications.StruWalker.Controls.Assembly>> PositionAssemblyMap = new Dictionary<string, List<AC.Applications.StruWalker.Controls.Assembly>>();

        /// <summary>
        /// This is the Dictionary that is built up to map the string key of a Plate Profile to an evaluated string value.
        /// </summary>
        private static Dictionary<Tuple<double, double, double>, string> mPlateDimensionProfileMap = new Dictionary<Tuple<double, double, double>, string>();
        
        /// <summary>
        /// A List of Tekla task dependencies.
        /// </summary>
        private static List<Tekla.Structures.Model.TaskDependency> TeklaTaskDependencies = new List<Tekla.Structures.Model.TaskDependency>();

        /// <summary>
        /// Relates the scenario of the model to its tasks.
        /// </summary>
        private static Dictionary<int, List<Tekla.Structures.Model.Task>> TeklaScenarioTaskMap = new Dictionary<int, List<Tekla.Structures.Model.Task>>();

        /// <summary>
        /// This is the number of classes that will identify an entity's state
        /// </summary>
        private static readonly int NumberOfClasses = 14;
        
        /// <summary>
        /// Class zero is given a special colour
        /// </summary>
        private static readonly System.Drawing.Color ClassZeroColour = System.Drawing.Color.FromArgb(255, 0, 0);

        /// <summary>
        /// The colours that the classes map to
        /// </summary>
        private static readonly Dictionary<int, System.Drawing.Color> ClassColours = new Dictionary<int, System.Drawing.Color>()
        {
            { 1, System.Drawing.Color.FromArgb(128, 128, 128) },
            { 2, System.Drawing.Color.FromArgb(255, 0, 0) },
            { 3, System.Drawing.Color.FromArgb(0, 255, 33) },
            { 4, System.Drawing.Color.FromArgb(0, 38, 255) },
            { 5, System.Drawing.Color.FromArgb(0, 255, 255) },
            { 6, System.Drawing.Color.FromArgb(255, 255, 0) },
            { 7, System.Drawing.Color.FromArgb(255, 0, 110) },
            { 8, System.Drawing.Color.FromArgb(64, 64, 64) },
            { 9, System.Drawing.Color.FromArgb(165, 0, 0) },
            { 10, System.Drawing.Color.FromArgb(0, 127, 14) },
            { 11, System.Drawing.Color.FromArgb(0, 127, 127) },
            { 12, System.Drawing.Color.FromArgb(178, 0, 255) },
            { 13, System.Drawing.Color.FromArgb(255, 106, 0) },
            { 0, System.Drawing.Color.FromArgb(0, 19, 127) },
        };

        private static readonly string OutOfDateMarkSuffix = "(?)";

        /// <summary>
        /// This is the enum to map the Tekla Assembly types to string values
        /// </summary>
        private static readonly Dictionary<Tekla.Structures.Model.Assembly.AssemblyTypeEnum, string> AssemblyTypeStrings = new Dictionary<Tekla.Structures.Model.Assembly.AssemblyTypeEnum, string>()
        {
            { Tekla.Structures.Model.Assembly.AssemblyTypeEnum.STEEL_ASSEMBLY, "Steel Assembly" },
            { Tekla.Structures.Model.Assembly.AssemblyTypeEnum.PRECAST_ASSEMBLY, "Precast Assembly" },
            { Tekla.Structures.Model.Assembly.AssemblyTypeEnum.INPLACE_ASSEMBLY, "In Place Assembly" },
            { Tekla.Structures.Model.Assembly.AssemblyTypeEnum.TIMBER_ASSEMBLY, "Timber Assembly" },
            { Tekla.Structures.Model.Assembly.AssemblyTypeEnum.UNKNOWN_ASSEMBLY, "Unknown Assembly" },
        };

        /// <summary>
        /// This is the enum to map the Tekla Cast Unit types to string values
        /// </summary>
        private static readonly Dictionary<Part.CastUnitTypeEnum, string> CastUnitStrings = new Dictionary<Part.CastUnitTypeEnum, string>()
        {
            { Part.CastUnitTypeEnum.CAST_UNIT_TYPE_PRECAST, "Precast" },
            { Part.CastUnitTypeEnum.CAST_UNIT_TYPE_POURED_IN_PLACE, "Cast in place" },
        };

        /// <summary>
        /// This is the enum to map the Tekla Part Execution classes to more human readable strings
        /// </summary>
        private static readonly Dictionary<int, string> ExecutionClassStrings = new Dictionary<int, string>()
        {
            { 0, "EXC1" },
            { 1, "EXC2" },
            { 2, "EXC3" },
            { 3, "EXC4" },
        };

        /// <summary>
        /// This is the string that is used to retrieve a unique identifier property
        /// </summary>
        private static readonly string UniqueIdentifierAttributeKey = "GUID";

        /// <summary>
        /// This is the string that is used to retrieve an ID property
        /// </summary>
        private static readonly string IdentifierAttributeKey = "ID";

        /// <summary>
        /// This is the string that is used to retrieve an Assembly Number property
        /// </summary>
        private static readonly string AssemblyNumberAttributeKey = "Assembly Number";

        /// <summary>
        /// This is the string that is used to retrieve an Assembly Type property
        /// </summary>
        private static readonly string AssemblyTypeAttributeKey = "Assembly Type";

        /// <summary>
        /// This is the string that is used to retrieve a Main Part Number property
        /// </summary>
        private static readonly string MainPartNumberAttributeKey = "Main Part Number";

        /// <summary>
        /// This is the string that is used to retrieve a Part Number property
        /// </summary>
        private static readonly string PartNumberAttributeKey = "Part Number";

        /// <summary>
        /// This is the string that is used to retrieve a Rebar Number property
        /// </summary>
        private static readonly string RebarNumberAttributeKey = "Rebar Number";

        /// <summary>
        /// This is the string that is used to retrieve a Mark property
        /// </summary>
        private static readonly string MarkAttributeKey = "Mark";

        /// <summary>
        /// This is the string that is used to retrieve a Prelim Mark property
        /// </summary>
        private static readonly string PreliminaryMarkAttributeKey = "Preliminary Mark";

        /// <summary>
        /// This is the string that is used to retrieve a Name property
        /// </summary>
        private static readonly string NameAttributeKey = "Name";
        
        /// <summary>
        /// This is the string that is used to retrieve a Class property
        /// </summary>
        private static readonly string ClassAttributeKey = "Class";

        /// <summary>
        /// This is the string that is used to retrieve a Finish property
        /// </summary>
        private static readonly string FinishAttributeKey = "Finish";

        /// <summary>
        /// This is the string that is used to retrieve a Material property
        /// </summary>
        private static readonly string MaterialAttributeKey = "Material";

        /// <summary>
        /// This is the string that is used to retrieve a Profile property
        /// </summary>
        private static readonly string ProfileAttributeKey = "Profile";

        /// <summary>
        /// This is the string that is used to retrieve a Profile Type property
        /// </summary>
        private static readonly string ProfileTypeAttributeKey = "Profile Type";

        /// <summary>
        /// This is the string that is used to retrieve an element type from
        /// the reports
        /// </summary>
        private static readonly string ElementTypeAttributeKey = "ElementType";

        /// <summary>
        /// This is the string that is used to retrieve a Phase property
        /// </summary>
        private static readonly string PhaseNumberAttributeKey = "Phase Number";

        /// <summary>
        /// This is the string that is used to retrieve a Phase property
        /// </summary>
        private static readonly string PhaseNameAttributeKey = "Phase Name";

        /// <summary>
        /// This is the string that is used to retrieve a Lott property
        /// </summary>
        private static readonly string LotNumberAttributeKey = "Lot Number";

        /// <summary>
        /// This is the string that is used to retrieve a Lot property
        /// </summary>
        private static readonly string LotNameAttributeKey = "Lot Name";

        /// <summary>
        /// This is the string that is used to retrieve an Execution Class property
        /// </summary>
        private static readonly string ExecutionClassAttributeKey = "Execution Class";

        /// <summary>
        /// This is the string that is used to retrieve a Poly Beam property
        /// </summary>
        private static readonly string PolyBeamAttributeKey = "PolyBeam";

        /// <summary>
        /// This is the string that is used to retrieve a Cambering property
        /// </summary>
        private static readonly string CamberingAttributeKey = "Cambering";

        /// <summary>
        /// This is the string that is used to retrieve a Length property
        /// </summary>
        private static readonly string LengthAttributeKey = "Length";

        /// <summary>
        /// This is the string that is used to retrieve a Length property
        /// </summary>
        private static readonly string GrossLengthAttributeKey = "Gross Length";

        /// <summary>
        /// This is the string that is used to retrieve a Width property
        /// </summary>
        private static readonly string WidthAttributeKey = "Width";

        /// <summary>
        /// This is the string that is used to retrieve a Height property
        /// </summary>
        private static readonly string HeightAttributeKey = "Height";

        /// <summary>
        /// This is the string that is used to retrieve a Size property
        /// </summary>
        private static readonly string SizeAttributeKey = "Size";

        /// <summary>
        /// This is the string that is used to retrieve a Radius property
        /// </summary>
        private static readonly string RadiusAttributeKey = "Radius";

        /// <summary>
        /// This is the string that is used to retrieve an Area property
        /// </summary>
        private static readonly string AreaAttributeKey = "Area";

        /// <summary>
        /// This is the string that is used to retrieve a Volume property
        /// </summary>
        private static readonly string VolumeAttributeKey = "Volume";

        /// <summary>
        /// This is the string that is used to retrieve a Weight property
        /// </summary>
        private static readonly string WeightAttributeKey = "Weight";

        /// <summary>
        /// This is the string that is used to retrieve a Net Weight property
        /// </summary>
        private static readonly string NetWeightAttributeKey = "Net Weight";

        /// <summary>
        /// This is the string that is used to retrieve a Weight property
        /// </summary>
        private static readonly string GrossWeightAttributeKey = "Gross Weight";

        /// <summary>
        /// This is the string that is used to retrieve a Density property
        /// </summary>
        private static readonly string DensityAttributeKey = "Density";

        /// <summary>
        /// This is the string that is used to retrieve a Centre Of Gravity property
        /// </summary>
        private static readonly string CentreOfGravityAttributeKey = "Centre Of Gravity";

        /// <summary>
        /// This is the string that is used to retrieve a Camber property
        /// </summary>
        private static readonly string CamberAttributeKey = "Camber";

        /// <summary>
        /// This is the string that is used to retrieve a Center Line Start Point property
        /// </summary>
        private static readonly string CenterLineStartPointAttributeKey = "Center Line Start Point";

        /// <summary>
        /// This is the string that is used to retrieve a Center Line End Point property
        /// </summary>
        private static readonly string CenterLineEndPointAttributeKey = "Center Line End Point";

        /// <summary>
        /// This is the string that is used to retrieve a Start Point property
        /// </summary>
        private static readonly string StartPointAttributeKey = "Start Point";

        /// <summary>
        /// This is the string that is used to retrieve a End Point property
        /// </summary>
        private static readonly string EndPointAttributeKey = "End Point";

        /// <summary>
        /// This is the string that is used to retrieve a Start Offset property
        /// </summary>
        private static readonly string StartOffsetAttributeKey = "Start Offset";

        /// <summary>
        /// This is the string that is used to retrieve a End Offset property
        /// </summary>
        private static readonly string EndOffsetAttributeKey = "End Offset";

        /// <summary>
        /// This is the string that is used to retrieve a Depth property
        /// </summary>
        private static readonly string DepthAttributeKey = "Depth";

        /// <summary>
        /// This is the string that is used to retrieve a Depth Offset property
        /// </summary>
        private static readonly string DepthOffsetAttributeKey = "Depth Offset";

        /// <summary>
        /// This is the string that is used to retrieve a Plane property
        /// </summary>
        private static readonly string PlaneAttributeKey = "Plane";

        /// <summary>
        /// This is the string that is used to retrieve a Plane Offset property
        /// </summary>
        private static readonly string PlaneOffsetAttributeKey = "Plane Offset";

        /// <summary>
        /// This is the string that is used to retrieve a Rotation property
        /// </summary>
        private static readonly string RotationAttributeKey = "Rotation";

        /// <summary>
        /// This is the string that is used to retrieve a Rotation Offset property
        /// </summary>
        private static readonly string RotationOffsetAttributeKey = "Rotation Offset";

        /// <summary>
        /// This is the string that is used to retrieve a Diameter property
        /// </summary>
        private static readonly string ProfileDiameterAttributeKey = "Diameter";

        /// <summary>
        /// This is the string that is used to retrieve a Thickness property
        /// </summary>
        private static readonly string ProfileThicknessAttributeKey = "Thickness";

        /// <summary>
        /// This is the string that is used to retrieve a Flange Slope property
        /// </summary>
        private static readonly string ProfileFlangeSlopeAttributeKey = "Flange Slope";

        /// <summary>
        /// This is the string that is used to retrieve a Flange Thickness one property
        /// </summary>
        private static readonly string ProfileFlangeThicknessOneAttributeKey = "Flange Thickness 1";

        /// <summary>
        /// This is the string that is used to retrieve a Flange Thickness two property
        /// </summary>
        private static readonly string ProfileFlangeThicknessTwoAttributeKey = "Flange Thickness 2";

        /// <summary>
        /// This is the string that is used to retrieve a Rounding Radius one property
        /// </summary>
        private static readonly string ProfileRoundingRadiusOneAttributeKey = "Rounding Radius 1";

        /// <summary>
        /// This is the string that is used to retrieve a Rounding Radius two property
        /// </summary>
        private static readonly string ProfileRoundingRadiusTwoAttributeKey = "Rounding Radius 2";

        /// <summary>
        /// This is the string that is used to retrieve a Web Thickness property
        /// </summary>
        private static readonly string ProfileWebThicknessAttributeKey = "Web Thickness";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing property
        /// </summary>
        private static readonly string DrawingAttributeKey = "Drawing";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing Date Created property
        /// </summary>
        private static readonly string DrawingDateCreatedAttributeKey = "Date Drawing Created";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing Date Modified property
        /// </summary>
        private static readonly string DrawingDateModifiedAttributeKey = "Date Drawing Modified";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing Date Issued property
        /// </summary>
        private static readonly string DrawingDateIssuedAttributeKey = "Date Drawing Issued";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing Revision Date property
        /// </summary>
        private static readonly string DrawingRevisionDateAttributeKey = "Date Drawing Revised";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing Revision property
        /// </summary>
        private static readonly string DrawingRevisionAttributeKey = "Drawing Revision";

        /// <summary>
        /// This is the string that is used to retrieve a Drawing Revision Number property
        /// </summary>
        private static readonly string DrawingRevisionNumberAttributeKey = "Drawing Revision Number";

        /// <summary>
        /// This is the string that is used to retrieve a Cam File property
        /// </summary>
        private static readonly string CamFileAttributeKey = "CamFile";

        /// <summary>
        /// This is the string that is used to retrieve a Bolt Set property
        /// </summary>
        private static readonly string BoltSetKey = "Bolt Set";

        /// <summary>
        /// This is the string that is used to retrieve a Bolt Standard property
        /// </summary>
        private static readonly string BoltStandardKey = "Bolt Standard";

        /// <summary>
        /// This is the string that is used to retrieve a Bolt Type property
        /// </summary>
        private static readonly string BoltTypeKey = "Bolt Type";

        /// <summary>
        /// This is the string that is used to retrieve a Bolt Count property
        /// </summary>
        private static readonly string BoltCountKey = "Bolt Count";

        /// <summary>
        /// This is the string that is used to retrieve a Nut Type property
        /// </summary>
        private static readonly string NutTypeKey = "Nut Type";

        /// <summary>
        /// This is the string that is used to retrieve a Washer Type property
        /// </summary>
        private static readonly string WasherTypeKey = "Washer Type";

        /// <summary>
        /// This is the string that is used to retrieve a Inner Diameter property
        /// </summary>
        private static readonly string InnerDiameterKey = "Inner Diameter";

        /// <summary>
        /// This enum integer defines how to recognise what type a profile is from the Teka
        /// profile catalog.
        /// </summary>
        public enum ProfileTypes
        {
            /// <summary>
            /// This is defined from the catalog string "PL..."
            /// </summary>
            Plate,

            /// <summary>
            /// This is defined from the catalog strings "I..." "C..." "W..." "TS..."
            /// </summary>
            ProfileWithWebAndFlanges,

            /// <summary>
            /// This is defined from the catalog strings "L..." "U..." "T..." "TS..." "TU..."
            /// </summary>
            SpecialProfiles,
        }

        /// <summary>
        /// This enum integer defines the slot direction of a bolt group when the bolt group has
        /// some slots in it
        /// </summary>
        public enum SlotDirection
        {
            /// <summary>
            /// The slot exists on both the X and Y axes
            /// </summary>
            SlotOnBothAxes,

            /// <summary>
            /// The slot exists only on the X axis
            /// </summary>
            SlotOnXAxis,

            /// <summary>
            /// The slot exists only on the Y axis
            /// </summary>
            SlotOnYAxis
        }

        /// <summary>
        /// This enum integer defines what behaviour to have based on the bolt group location
        /// </summary>
        public enum BoltGroupLocation
        {
            /// <summary>
            /// The bolt is on the web of the T profile
            /// </summary>
            BoltIsOnWeb,

            /// <summary>
            /// The bolt is on the flange of the T profile
            /// </summary>
            BoltIsOnFlange
        }

        /// <summary>
        /// This method constructs the gantt data tables for every task scenario and extracts the task data from tekla.
        /// 
        /// @param teklaModel is the model object this is retrieved from Teklas open api
        /// @param struwalkerModel is the model to which the user attributes and the gantt charts are added
        /// </summary>
        private void CreateGanttCharts(Tekla.Structures.Model.Model teklaModel, StruWalkerModel struwalkerModel)
        {
            //Retrieve all the non-working days from the NWD Tekla file
            Dictionary<string, Pair<bool, List<DateTime>>> nonWorkingDays = this.ReadNonWorkingDaysFile(teklaModel);

            // return if the NWD file does not exist
            if (nonWorkingDays == null)
            {
                // Without the calendar file no Gantt charts are added at all.
                return;
            }

            // Read-in the time of any day in the week that is specified as a working day
            List<DateTime> activeWorkingDay = nonWorkingDays.Where(workingDay => workingDay.Value.First).Select(workingDay => workingDay.Value.Second).First();
            // The working-day length is the sum of two periods from one working day in the
            // calendar: list items 0 to 1 plus items 2 to 3. For example 07:00 to 12:00 and 13:00
            // to 17:00 give 5 + 4 = 9 hours. Only the working day the dictionary yields first is
            // read, so other days' hours are not consulted. The calendar must hold at least one
            // working day with four times, and the result must be above zero because PLAN_WORK
            // hours are divided by it.
            HoursInWorkingDay = activeWorkingDay[1].Subtract(activeWorkingDay[0]).TotalHours + activeWorkingDay[3].Subtract(activeWorkingDay[2]).TotalHours;

            Tekla.Structures.Model.HierarchicObject teklaObject = null;
            System.Data.DataSet ganttDataSet;
            Dictionary<object, List<Entity>> entityIDMap;
            AttributeDefinition attributeDefinition;
            Guid projectGuid;
            DateTime projectStartTime;

            //Now for every scenario (in the assembly and part level) we need to process the tasks
            foreach (KeyValuePair<int, List<Tekla.Structures.Model.Task>> kvPair in TeklaScenarioTaskMap)
            {
                // Each scenario gets its own DataSet and chart. The tables must exist before rows
                // are added, because rows are added by table name.
                ganttDataSet = new System.Data.DataSet();
                this.InitialiseGanttDataSet(ref ganttDataSet);

                // A fresh map per scenario keeps one chart's entities out of another's.
                entityIDMap = new Dictionary<object, List<Entity>>();

                // Retrieve the object (assembly/ part) by the scenario ID to use as the 'user attribute' in struwalker
                teklaObject = (Tekla.Structures.Model.HierarchicObject)teklaModel.SelectModelObject(new Identifier(kvPair.Key));

                // A scenario whose ID does not resolve to a model object produces no chart.
                if (!(teklaObject == null))
                {
                    // This name is the project key on every task row and, with "EUA" in front, the
                    // attribute key written onto entities in ProcessTaskChildren. It must match
                    // the Key set just below, so both prefixes must change together.
                    attributeDefinition = struwalkerModel.AddUserAttributeDefinition(teklaObject.Name + " - " + BIMReviewStrings.PlannedCaption, typeof(string));

                    // Prefix the key with EUA
                    attributeDefinition.Key = "EUA" + attributeDefinition.Name;

                    // New Guids are made on every export, so IDs differ from one export to the
                    // next.
                    projectGuid = Guid.NewGuid();
                    // The project starts at the earliest planned start among the scenario's tasks.
                    // The scenario's task list must hold at least one task.
                    projectStartTime = kvPair.Value.Select(task => task.PlannedStartDate).Min(startDate => startDate);

                    // Build a DataSet for each master task
                    foreach (Tekla.Structures.Model.Task task in kvPair.Value)
                    {
                        // Filter out only the top-level tasks
                        if (task.GetFathers().GetSize() == 0)
                        {
                            // Only tasks with no parent task reach here. Nested tasks are added
                            // through ProcessTaskChildren, which passes this Guid down as their
                            // ParentTaskID.
                            Guid taskGuid = Guid.NewGuid();
                            float completeness = task.Completeness;

                            double planWork = 0.0;
                            TimeSpan duration = new TimeSpan();
                            if (task.GetUserProperty("PLAN_WORK", ref planWork))
                            {
                                // PLAN_WORK is read as hours and turned into working days, then
                                // stored as that many 24-hour days. For example 36 hours with an
                                // 8-hour day give 4.5 days. Without the property, the calendar
                                // span between the planned start and end is used instead.
                                duration = TimeSpan.FromDays(planWork / HoursInWorkingDay);
                            }
                            else
                            {
                                duration = task.PlannedEndDate.Subtract(task.PlannedStartDate);
                            }

                            // Add an entry into the Tasks Table within the Gantt data set, mapping this master task
                            // to its task ID, name, planned start time, duration and completeness.
                            // The PlannedStartTime property populates the 'timeline' while the others populate the
                            // subsequent decriptive columns.
                            ganttDataSet.Tables["Tasks"].Rows.Add(
                                taskGuid,
                                attributeDefinition.Name,
                                task.Name,
                                task.Description,
                                task.PlannedStartDate,
                                duration,
                                null,
                                completeness,
                                "6", // Idenfities the constraint mode (Must-Start-On)
                                task.PlannedStartDate, // Convenient way to constrain the date outputted into the .GAN file
                                null,
                                task.Critical,
                                task.Name);

                            // Process each child task within this master task's children containing assemblies or parts
                            ProcessTaskChildren(task.GetChildren(), task.Name, ref ganttDataSet, ref entityIDMap, taskGuid, attributeDefinition.Name, true, teklaModel);

                         }
                    } 

                    // Add a row in the 'Projects' DataSet table that corresponds to this Gantt chart's ProjectKey.
                    ganttDataSet.Tables["Projects"].Rows.Add(projectGuid, attributeDefinition.Name, attributeDefinition.Name, projectStartTime);
                    // Each chart is keyed by its attribute definition and carries the same
                    // calendar read above.
                    struwalkerModel.GanttCharts.Add(attributeDefinition, new GanttChartDocument(attributeDefinition, struwalkerModel, ganttDataSet, entityIDMap, nonWorkingDays));
                }
            }
        }
        
        /// <summary>
        /// This method processes planned tasks that are childs of the master task.
        /// 
        /// @param teklaTask is the model object this is retrieved from Teklas open api
        /// @param taskName is the name of the current task being processed
        /// @param ganttDataSet is a reference the dataset whereby all the tables containing information 
        /// for GANTT charts are stored i.e. project and task tables
        /// @parma entityIDMap is a reference from a teka task GUID
        /// to a parent task GUID
        /// @param parentTaskID is the GUID of the parent tka task of the currently processed tks
        /// @param peojectKey is the inique identifier for a set of taks
        /// </summary>
        private void ProcessPlannedChildTask(Tekla.Structures.Model.Task teklaTask, string taskName, ref System.Data.DataSet ganttDataSet, ref Dictionary<object, List<Entity>> entityIDMap, Guid parentTaskID, string projectKey, Tekla.Structures.Model.Model teklaModel)
        {
            // This Guid becomes the ParentTaskID of every task nested under this one.
            Guid taskGuid = Guid.NewGuid();
            float completeness = teklaTask.Completeness;

            double planWork = 0.0;
            TimeSpan duration = new TimeSpan();
            if (teklaTask.GetUserProperty("PLAN_WORK", ref planWork))
            {
                duration = TimeSpan.FromDays(planWork / HoursInWorkingDay);
            }
            else
            {
                duration = teklaTask.PlannedEndDate.Subtract(teklaTask.PlannedStartDate);
            }

            // Add an entry into the Tasks data table within the Gantt data set
            ganttDataSet.Tables["Tasks"].Rows.Add
            (
                taskGuid,
                projectKey,
                teklaTask.Name,
                teklaTask.Description,
                teklaTask.PlannedStartDate,
                duration,
                parentTaskID,
                completeness,
                "6",
                teklaTask.PlannedStartDate, // Convenient way to constrain the date outputted into the .GAN file
                null,
                teklaTask.Critical,
                teklaTask.Name
            );

            // Recursing with planned set to true keeps the whole subtree on planned dates.
            ProcessTaskChildren(teklaTask.GetChildren(), teklaTask.Name, ref ganttDataSet, ref entityIDMap, taskGuid, projectKey, true, teklaModel);
        }

        /// <summary>
        /// This method processes actual tasks that are childs of the master task.
        /// 
        /// @param teklaTask is the model object this is retrieved from Teklas open api
        /// @param taskName is the name of the current task being processed
        /// @param ganttDataSet is a reference the dataset whereby all the tables containing information 
        /// for GANTT charts are stored i.e. project and task tables
        /// @parma entityIDMap is a reference from a teka task GUID
        /// to a parent task GUID
        /// @param parentTaskID is the GUID of the parent tka task of the currently processed tks
        /// @param peojectKey is the inique identifier for a set of taks
        /// </summary>
        private void ProcessActualChildTask(Tekla.Structures.Model.Task teklaTask, string taskName, ref System.Data.DataSet ganttDataSet, ref Dictionary<object, List<Entity>> entityIDMap, Guid parentTaskID, string projectKey, Tekla.Structures.Model.Model teklaModel)
        {
            Guid taskGuid = Guid.NewGuid();
            float completeness = teklaTask.Completeness;

            // Actual tasks always take their span from the actual start and end dates; PLAN_WORK
            // is not consulted.
            TimeSpan duration = new TimeSpan();
            duration = teklaTask.ActualEndDate.Subtract(teklaTask.ActualStartDate);

            // Add an entry into the Tasks data table within the Gantt data set
            ganttDataSet.Tables["Tasks"].Rows.Add(
                taskGuid,
                projectKey,
                teklaTask.Name,
                teklaTask.Description,
                teklaTask.ActualStartDate,
                duration,
                parentTaskID,
                completeness,
                "6",
                teklaTask.ActualStartDate, // Convenient way to constrain the date outputted into the .GAN file
                null,
                teklaTask.Critical,
                teklaTask.Name);

            // Passing false keeps every descendant on actual dates. This method is reached only
            // from ProcessTaskChildren with planned set to false.
            ProcessTaskChildren(teklaTask.GetChildren(), teklaTask.Name, ref ganttDataSet, ref entityIDMap, taskGuid, projectKey, false, teklaModel);
        }

        /// <summary>
        /// This method processes the children of a teka task to extract information to be used to add entries in the ganttt data set
        /// 
        /// @param teklaTaskChildren is a reference to a model object, such as an assembly or part
        /// @param taskName is the name of the current task being processed
        /// @param ganttDataSet is a reference the dataset whereby all the tables containing information 
        /// for GANTT charts are stored i.e. project and task tables
        /// @parma entityIDMap is a reference from a teka task GUID
        /// to a parent task GUID
        /// @param taskID is the GUID of the currently processed teka task
        /// @param peojectKey is the inique identifier for a set of taks
        /// @param planned is a boolean flag. This is set to true if planned dates are returned from the sother wise
        /// actual dates are used.
        /// </summary>
        private void ProcessTaskChildren(Tekla.Structures.Model.ModelObjectEnumerator teklaTaskChildren, string taskName, ref System.Data.DataSet ganttDataSet, ref Dictionary<object, List<Entity>> entityIDMap, Guid taskID, string projectKey, bool planned, Tekla.Structures.Model.Model teklaModel)
        {
            // For all of the 'Hierarchic' objects within each 'Task', iterate through and assign
            // the task-name to the relevant Entity
            while (teklaTaskChildren.MoveNext())
            {
                if (teklaTaskChildren.Current is Tekla.Structures.Model.Part)
                {
                    string uniqueIdentifier = null;
                    teklaTaskChildren.Current.GetReportProperty(UniqueIdentifierAttributeKey, ref uniqueIdentifier);

                    // Find the corresponding Entity from the ID-Map
                    Entity entity = this.mPartMap[teklaTaskChildren.Current.Identifier.ID];
                    
                    // Assign the task name to the User Attribute of the entity within StruWalker
                    entity.SetAttribute<string>("EUA" + projectKey, taskName);

                    // All parts and assemblies under one task are gathered under that task's Guid,
                    // which is also its TaskID row value.
                    if (entityIDMap.ContainsKey(taskID))
                    {
                        entityIDMap[taskID].Add(entity);
                    }
                    else
                    {
                        entityIDMap.Add(taskID, new List<Entity>() { entity });
                    }
                }
                else if (teklaTaskChildren.Current is Tekla.Structures.Model.Assembly)
                {
                    string uniqueIdentifier = null;
                    teklaTaskChildren.Current.GetReportProperty(UniqueIdentifierAttributeKey, ref uniqueIdentifier);

                    // Find the corresponding Entity from the ID-Map
                    List<Entity> entities = this.mAssemblyMap[teklaTaskChildren.Current.Identifier.ID].Entities.ToList();

                    // Assign the task name to the User Attribute of the entity within StruWalker
                    foreach (Entity entity in entities)
                    {
                        entity.SetAttribute<string>("EUA" + projectKey, taskName);
                    }

                    if (entityIDMap.ContainsKey(taskID))
                    {
                        entityIDMap[taskID].AddRange(entities);
                    }
                    else
                    {
                        entityIDMap.Add(taskID, entities);
                    }
                }
                else if (teklaTaskChildren.Current is Tekla.Structures.Model.Task)
                {
                    // Nested tasks recurse with this task's Guid as their parent ID. Children of
                    // any other type are skipped.
                    Tekla.Structures.Model.Task task = (Tekla.Structures.Model.Task)teklaTaskChildren.Current;

                    // The planned flag is passed down unchanged, so a whole subtree uses either
                    // planned or actual dates.
                    if(planned)
                    {
                        this.ProcessPlannedChildTask(task, task.Name, ref ganttDataSet, ref entityIDMap, taskID, projectKey, teklaModel);
                    }
                    else
                    {
                        this.ProcessActualChildTask(task, task.Name, ref ganttDataSet, ref entityIDMap, taskID, projectKey, teklaModel);
                    }
                }
            }
        }
        
        /// <summary>
        /// This method creates two tables:
        /// 
        /// 1) Projects: stores the name identifier of each master task in the model as well as its assigned and unique GUID
        /// 
        /// 2) Tasks: stores the information relevant to all the tasks in the model. This is information includes task name,
        /// parent, notes, duration, start time.
        ///
        /// @param ganttDataSet is a reference the dataset whereby all the tables containing information 
        /// for GANTT charts are stored i.e. project and task tables
        /// </summary>
        private void InitialiseGanttDataSet(ref System.Data.DataSet ganttDataSet)
        {
            // Create the Projects DataTable.
            System.Data.DataTable projectsTable = ganttDataSet.Tables.Add("Projects");
            // As with Tasks, the Projects row is added by position, so its values must follow this
            // column order. The table names "Projects" and "Tasks" are looked up by name when rows
            // are added. Columns added without a type hold strings.
            projectsTable.Columns.Add("ProjectID");
            projectsTable.Columns.Add("ProjectKey");
            projectsTable.Columns.Add("ProjectName");
            projectsTable.Columns.Add("ProjectStartTime", typeof(DateTime));

            // Create the Tasks DataTable
            System.Data.DataTable tasksTable = ganttDataSet.Tables.Add("Tasks");
            // Rows.Add fills columns by position, so every Tasks row must pass its values in this
            // column order. Adding or moving a column shifts every value after it.
            tasksTable.Columns.Add("TaskID");
            tasksTable.Columns.Add("ProjectKey");
            tasksTable.Columns.Add("TaskName");
            tasksTable.Columns.Add("TaskNotes");
            tasksTable.Columns.Add("TaskStartTime", typeof(DateTime));
            tasksTable.Columns.Add("TaskDuration", typeof(TimeSpan));
            tasksTable.Columns.Add("ParentTaskID");
            tasksTable.Columns.Add("TaskPercentComplete");
            tasksTable.Columns.Add("TaskConstraint");
            tasksTable.Columns.Add("TaskConstraintDateTime", typeof(DateTime));
            tasksTable.Columns.Add("TaskDeadline", typeof(DateTime));
            tasksTable.Columns.Add("TaskMilestone");
            tasksTable.Columns.Add("TaskTag");
            // The Tasks rows here pass thirteen values, so this last column is left at its
            // default.
            tasksTable.Columns.Add("AllProperties", typeof(byte[]));
        }

        /// <summary>
        /// This method reads-in the working day schedule from the model's nwd file. Working days are used for Gantt charts
        /// it is essential to read them in for the application to work to its requirements.
        /// </summary>
        private Dictionary<string, Pair<bool, List<DateTime>>> ReadNonWorkingDaysFile(Tekla.Structures.Model.Model teklaModel)
        {
            List<Tuple<string, DateTime, DateTime, bool, bool>> nonWorkingDays = new List<Tuple<string, DateTime, DateTime, bool, bool>>();

            // First, read the Non-Working Day from the model's nwd file
            string nonWorkingDaysFilePath = Path.Combine(teklaModel.GetInfo().ModelPath, "nonworkingdays.nwd");

            // A missing file returns null, which makes the caller skip all charts.
            if (File.Exists(nonWorkingDaysFilePath))
            {
                string line = null;
                using (TextReader textReader = new StreamReader(nonWorkingDaysFilePath))

                // Lines outside a BEGIN:VEVENT / END:VEVENT block are ignored.
                while ((line = textReader.ReadLine()) != null)
                {
                    // start of an event
                    if (line == "BEGIN:VEVENT")
                    {
                        // Fields missing from an event keep these defaults: DateTime.MinValue and
                        // false.
                        DateTime dayStartTime = default(DateTime);
                        DateTime dayEndTime = default(DateTime);
                        string reason = null;
                        bool isWorkingDay = false;
                        bool isDayOfWeekSchedule = false;

                        // keep iterating until we reach the end of the event
                        while ((line = textReader.ReadLine()) != null)
                        {
                            // end of the event
                            if (line == "END:VEVENT")
                            {
                                // An event is recorded only when its END:VEVENT line is reached;
                                // one cut off at the end of the file is dropped.
                                nonWorkingDays.Add(new Tuple<string, DateTime, DateTime, bool, bool>(reason, dayStartTime, dayEndTime, isWorkingDay, isDayOfWeekSchedule));
                                break;
                            }

                            // start time
                            else if (line.StartsWith("DTSTART:"))
                            {
                                // Only the plain "DTSTART:" prefix matches. The value must be
                                // yyyyMMdd, a "T", then HHmmss. Only those fixed positions are
                                // read, so any trailing characters are ignored and no time zone is
                                // applied.
                                string dateTime = line.Split(':')[1];
                                string[] dateTimeSplit = dateTime.Split(new char[] { 'T' }, StringSplitOptions.RemoveEmptyEntries);
                                int year = Convert.ToInt32(dateTimeSplit[0].Substring(0, 4));
                                int month = Convert.ToInt32(dateTimeSplit[0].Substring(4, 2));
                                int day = Convert.ToInt32(dateTimeSplit[0].Substring(6, 2));
                                int hours = Convert.ToInt32(dateTimeSplit[1].Substring(0, 2));
                                int minutes = Convert.ToInt32(dateTimeSplit[1].Substring(2, 2));
                                int seconds = Convert.ToInt32(dateTimeSplit[1].Substring(4, 2));
                                dayStartTime = new DateTime(year, month, day, hours, minutes, seconds);
                            }

                            // end time
                            else if (line.StartsWith("DTEND:"))
                            {
                                // Parsed the same way as DTSTART, with the same fixed-position
                                // format.
                                string dateTime = line.Split(':')[1];
                                string[] dateTimeSplit = dateTime.Split(new char[] { 'T' }, StringSplitOptions.RemoveEmptyEntries);
                                int year = Convert.ToInt32(dateTimeSplit[0].Substring(0, 4));
                                int month = Convert.ToInt32(dateTimeSplit[0].Substring(4, 2));
                                int day = Convert.ToInt32(dateTimeSplit[0].Substring(6, 2));
                                int hours = Convert.ToInt32(dateTimeSplit[1].Substring(0, 2));
                                int minutes = Convert.ToInt32(dateTimeSplit[1].Substring(2, 2));
                                int seconds = Convert.ToInt32(dateTimeSplit[1].Substring(4, 2));
                                dayEndTime = new DateTime(year, month, day, hours, minutes, seconds);
                            }

                            // reason
                            else if (line.StartsWith("SUMMARY:"))
                            {
                                // Only the text between the first and second colon is kept.
                                reason = line.Split(':')[1];
                            }

                            // working day
                            else if (line.StartsWith("ISWORKINGDAY="))
                            {
                                // Only the exact, case-sensitive text "True" counts as true.
                                isWorkingDay = line.Split('=')[1] == "True" ? true : false;
                            }

                            // Day of week schedule
                            else if (line.StartsWith("ISDAYOFWEEKSCHEDULE="))
                            {
                                isDayOfWeekSchedule = line.Split('=')[1] == "True" ? true : false;
                            }
                        }
                    }
                }

                // Map the day of week to its start time and end time
                // If it is a day of week schedule then it is a working day
                Dictionary<string, Pair<bool, List<DateTime>>> nonWorkingDaysDict = new Dictionary<string, Pair<bool, List<DateTime>>>();

                // Only day-of-week schedule events are kept; single-date events are read from the
                // file but left out of the returned dictionary.
                foreach (Tuple<string, DateTime, DateTime, bool, bool> day in nonWorkingDays.Where(day => day.Item5))
                {
                    // Events are grouped by weekday name, so several events on the same weekday
                    // append to one list as start/end pairs. For example two Monday events 07:00
                    // to 12:00 and 13:00 to 17:00 give "Monday" mapped to [07:00, 12:00, 13:00,
                    // 17:00], the four-item shape CreateGanttCharts reads. The working flag is
                    // taken from the first event for that weekday only.
                    if (nonWorkingDaysDict.ContainsKey(day.Item2.DayOfWeek.ToString()))
                    {
                        nonWorkingDaysDict[day.Item2.DayOfWeek.ToString()].Second.AddRange(new DateTime[] { day.Item2, day.Item3 });
                    }
                    else if (!nonWorkingDaysDict.ContainsKey(day.Item3.DayOfWeek.ToString()))
                    {
                        List<DateTime> dateTimes = new List<DateTime>() { day.Item2, day.Item3 };
                        Pair<bool, List<DateTime>> daySchedule = new Pair<bool, List<DateTime>>(day.Item4, dateTimes);
                        nonWorkingDaysDict.Add(day.Item3.DayOfWeek.ToString(), daySchedule);
                    }
                    else
                    {
                        List<DateTime> dateTimes = new List<DateTime>() { day.Item2, day.Item3 };
                        Pair<bool, List<DateTime>> daySchedule = new Pair<bool, List<DateTime>>(day.Item4, dateTimes);
                        nonWorkingDaysDict.Add(day.Item2.DayOfWeek.ToString(), daySchedule);
                    }
                }

                // An existing file with no day-of-week events gives an empty dictionary, not null.
                return nonWorkingDaysDict;
            }

            return null;
        }

        /// <summary>
        /// Returns the greatest common divisor of two numbers.
        /// </summary>
        private int GetGCD(int numberOne, int numberTwo)
        {
            // Euclid's method by remainders. For example 12 and 18: 18 % 12 = 6, then 12 % 6 = 0,
            // giving 6.
            while (numberOne != 0 && numberTwo != 0)
            {
                if (numberOne > numberTwo)
                {
                    numberOne %= numberTwo;
                }
                else
                {
                    numberTwo %= numberOne;
                }
            }

            // If either input is zero, the other is returned, so 0 and 0 give 0.
            if (numberOne == 0)
            {
                return numberTwo;
            }

            return numberOne;
        }
    }
}
