// Stand-in for the review viewer's document library: the model, its attribute definitions, grid and attached files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AC.Applications.StruWalker.Controls.Profiles;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// One model of a document: definitions, entities, assemblies, profiles, grid, drawings, CAM files and Gantt charts.
    /// </summary>
    public class StruWalkerModel
    {
        #region Enums
        public enum ModelSource
        {
            TeklaStructures
        }
        #endregion

        #region Constructors
        public StruWalkerModel(ModelSource source)
        {
            Source = source;
            ModelTransform = Matrix4.Identity;
            WeldStandard = Weld.WeldStandard.ISO;
            AttributeDefinitions = new List<AttributeDefinition>();
            Entities = new List<Entity>();
            Assemblies = new List<Assembly>();
            Profiles = new List<Profile>();
            Grid = new Grid();
            DrawingsContainer = new DrawingsContainer();
            CamFileContainer = new CamFileContainer();
            GanttCharts = new Dictionary<AttributeDefinition, GanttChartDocument>();
        }
        #endregion

        #region Properties
        public ModelSource Source { get; private set; }

        public StruWalkerDocument ParentDocument { get; internal set; }

        public string Name { get; set; }

        public string Identifier { get; set; }

        public Matrix4 ModelTransform { get; set; }

        public Weld.WeldStandard WeldStandard { get; set; }

        public List<AttributeDefinition> AttributeDefinitions { get; private set; }

        public List<Entity> Entities { get; private set; }

        public List<Assembly> Assemblies { get; private set; }

        public List<Profile> Profiles { get; private set; }

        public Grid Grid { get; set; }

        public DrawingsContainer DrawingsContainer { get; private set; }

        public CamFileContainer CamFileContainer { get; private set; }

        public Dictionary<AttributeDefinition, GanttChartDocument> GanttCharts { get; private set; }
        #endregion

        #region Methods
        public void AddEntity(Entity entity)
        {
            Entities.Add(entity);
        }

        public void AddAssembly(Assembly assembly)
        {
            Assemblies.Add(assembly);
        }

        /// <summary>
        /// Adds a profile once; the same profile object added again is ignored.
        /// </summary>
        public void AddProfile(Profile profile)
        {
            if (!Profiles.Contains(profile))
            {
                Profiles.Add(profile);
            }
        }

        public AttributeDefinition AddAttributeDefinition(string name, Type dataType)
        {
            AttributeDefinition definition = new AttributeDefinition(name, dataType, false);
            AttributeDefinitions.Add(definition);
            return definition;
        }

        /// <summary>
        /// Adds a definition of a user attribute (one the reviewer may edit).
        /// </summary>
        public AttributeDefinition AddUserAttributeDefinition(string name, Type dataType)
        {
            AttributeDefinition definition = new AttributeDefinition(name, dataType, true);
            AttributeDefinitions.Add(definition);
            return definition;
        }

        /// <summary>
        /// The definition whose key (its name while no key is set) matches; null when there is none.
        /// </summary>
        public AttributeDefinition GetAttributeDefinition(string key)
        {
            return AttributeDefinitions.FirstOrDefault(definition => (definition.Key ?? definition.Name) == key);
        }

        public AttributeDefinition GetAttributeDefinitionByName(string name)
        {
            return AttributeDefinitions.FirstOrDefault(definition => definition.Name == name);
        }
        #endregion
    }

    /// <summary>
    /// Describes one attribute: its display name, lookup key and value type.
    /// </summary>
    public class AttributeDefinition
    {
        internal AttributeDefinition(string name, Type dataType, bool isUserAttribute)
        {
            Name = name;
            DataType = dataType;
            IsUserAttribute = isUserAttribute;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The lookup key; null means the name is the key.
        /// </summary>
        public string Key { get; set; }

        public Type DataType { get; private set; }

        public bool IsUserAttribute { get; private set; }
    }

    /// <summary>
    /// The model grid: labelled lines and named levels.
    /// </summary>
    public class Grid
    {
        public Grid()
        {
            Lines = new List<GridLine>();
            GridLevels = new Dictionary<string, double>();
        }

        public List<GridLine> Lines { get; private set; }

        /// <summary>
        /// Level heights by label.
        /// </summary>
        public Dictionary<string, double> GridLevels { get; private set; }

        public void AddGridLine(string label, Vector3 start, Vector3 end)
        {
            Lines.Add(new GridLine(label, start, end));
        }
    }

    public class GridLine
    {
        public GridLine(string label, Vector3 start, Vector3 end)
        {
            Label = label;
            Start = start;
            End = end;
        }

        public string Label { get; private set; }

        public Vector3 Start { get; private set; }

        public Vector3 End { get; private set; }
    }

    /// <summary>
    /// Files attached to a model, read when added and written into the document file by name.
    /// </summary>
    public abstract class AttachedFileContainer
    {
        internal readonly Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>();

        protected string Add(string path)
        {
            string name = Path.GetFileName(path);
            mFiles[name] = File.ReadAllBytes(path);
            return name;
        }
    }

    public class DrawingsContainer : AttachedFileContainer
    {
        /// <summary>
        /// Attaches the drawing file once and returns its name in the document.
        /// </summary>
        public string GetOrAddDXFFile(string path)
        {
            string name = Path.GetFileName(path);
            return mFiles.ContainsKey(name) ? name : Add(path);
        }
    }

    public class CamFileContainer : AttachedFileContainer
    {
        public void AddCamFile(string folder, string fileName)
        {
            Add(Path.Combine(folder, fileName));
        }
    }
}
