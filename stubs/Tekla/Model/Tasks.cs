// Stand-in for the host's Open API (Tekla.Structures.Model): schedule tasks read from model.xml.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// A task of a scenario. model.xml gives its data as attributes named like the properties,
    /// its scenario by id (attribute scenario) and its children (parts, assemblies, tasks) by ids.
    /// </summary>
    public class Task : ModelObject
    {
        #region Fields
        private int mScenario;
        private int[] mChildren;
        #endregion

        #region Properties
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public DateTime PlannedStartDate { get; set; }
        public DateTime PlannedEndDate { get; set; }
        public DateTime ActualStartDate { get; set; }
        public DateTime ActualEndDate { get; set; }
        public float Completeness { get; set; }
        public bool Critical { get; set; }

        public TaskScenario Scenario
        {
            get { return ModelStore.Find(mScenario) as TaskScenario; }
        }
        #endregion

        #region Methods
        /// <summary>The tasks that hold this task among their children.</summary>
        public ModelObjectEnumerator GetFathers()
        {
            return new ModelObjectEnumerator(ModelStore.Objects.OfType<Task>().Where(t => t.mChildren.Contains(Identifier.ID)));
        }

        /// <summary>The parts, assemblies and tasks of this task.</summary>
        public ModelObjectEnumerator GetChildren()
        {
            return new ModelObjectEnumerator(mChildren.Select(ModelStore.Find));
        }

        internal override void Load(XElement element)
        {
            base.Load(element);
            Fields.Read(this, element);
            mScenario = Xml.I(element, "scenario");
            mChildren = Fields.Ids(element, "children");
        }
        #endregion
    }

    /// <summary>A schedule scenario; its name is the chart's name.</summary>
    public class TaskScenario : HierarchicObject
    {
    }

    /// <summary>A dependency between two tasks.</summary>
    public class TaskDependency : ModelObject
    {
    }
}
