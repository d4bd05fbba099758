// Stand-in for the review viewer's document library: a Gantt chart attached to a model.
using System;
using System.Collections.Generic;
using System.Data;
using AC.Shared.StruCad;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// One chart: its project and task tables, the entities of each task and the working-week calendar.
    /// </summary>
    public class GanttChartDocument
    {
        public GanttChartDocument(AttributeDefinition definition, StruWalkerModel model, DataSet chartData,
            Dictionary<object, List<Entity>> taskEntities, Dictionary<string, Pair<bool, List<DateTime>>> calendar)
        {
            Definition = definition;
            ChartData = chartData;
            TaskEntities = taskEntities;
            Calendar = calendar;
        }

        /// <summary>
        /// The user attribute that names each entity's task.
        /// </summary>
        public AttributeDefinition Definition { get; private set; }

        /// <summary>
        /// The "Projects" and "Tasks" tables.
        /// </summary>
        public DataSet ChartData { get; private set; }

        /// <summary>
        /// The entities under each task, by task id.
        /// </summary>
        public Dictionary<object, List<Entity>> TaskEntities { get; private set; }

        /// <summary>
        /// Per weekday: whether it is a working day and its start/end times.
        /// </summary>
        public Dictionary<string, Pair<bool, List<DateTime>>> Calendar { get; private set; }
    }
}
