// Stand-in for the review viewer's document library: attributed elements (entities, bodies, assemblies).
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// An element of a model that carries attribute values keyed by the model's attribute definitions.
    /// </summary>
    public abstract class ModelElement
    {
        #region Constructors
        protected ModelElement(StruWalkerModel model)
        {
            ParentModel = model;
            Attributes = new Dictionary<AttributeDefinition, object>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The model the element belongs to.
        /// </summary>
        public StruWalkerModel ParentModel { get; private set; }

        /// <summary>
        /// The attribute values by definition.
        /// </summary>
        public Dictionary<AttributeDefinition, object> Attributes { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the value of the attribute with the given key; an unknown key gets a new definition of the value's type.
        /// </summary>
        public void SetAttribute<T>(string key, T value)
        {
            AttributeDefinition definition = ParentModel.GetAttributeDefinition(key)
                ?? ParentModel.AddAttributeDefinition(key, value == null ? typeof(T) : value.GetType());
            Attributes[definition] = value;
        }

        /// <summary>
        /// Gets the value of the attribute with the given key; false when it is not set or not of type T.
        /// </summary>
        public bool GetAttribute<T>(string key, out T value)
        {
            return GetAttribute(ParentModel.GetAttributeDefinition(key), out value);
        }

        /// <summary>
        /// Gets the value of the attribute of the given definition; false when it is not set or not of type T.
        /// </summary>
        public bool GetAttribute<T>(AttributeDefinition definition, out T value)
        {
            object stored = null;
            bool found = definition != null && Attributes.TryGetValue(definition, out stored) && stored is T;
            value = found ? (T)stored : default(T);
            return found;
        }
        #endregion
    }

    /// <summary>
    /// A displayed object of the model: a body placed by a transform, with a colour and attributes.
    /// </summary>
    public class Entity : ModelElement
    {
        #region Constructors
        public Entity(StruWalkerModel model, Body body, Matrix4 transform, Color color)
            : base(model)
        {
            Body = body;
            EntityTransform = transform;
            DisplayColor = color;
            body?.mEntities.Add(this);
        }
        #endregion

        #region Properties
        public Body Body { get; private set; }

        public Matrix4 EntityTransform { get; private set; }

        public Color DisplayColor { get; set; }

        /// <summary>
        /// The entity this one belongs to (a washer to its bolt, a weld to its main part).
        /// </summary>
        public Entity ParentEntity { get; set; }

        /// <summary>
        /// The assembly that last took this entity in.
        /// </summary>
        public Assembly ParentAssembly { get; internal set; }

        internal string InstanceID { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the identifier of the source object instance.
        /// </summary>
        public void SetInstanceID(string instanceID)
        {
            InstanceID = instanceID;
        }
        #endregion
    }

    /// <summary>
    /// The shape of entities: a boundary solid in entity coordinates.
    /// </summary>
    public class Body
    {
        #region Fields
        internal readonly List<Entity> mEntities = new List<Entity>();
        #endregion

        #region Constructors
        public Body(StruWalkerModel model, BrepSolid solid, bool shared)
        {
            SourceSolid = solid;
        }
        #endregion

        #region Properties
        public BrepSolid SourceSolid { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a copy of the solid that can be changed without touching the body.
        /// </summary>
        public BrepSolid ExtractBrepSolid()
        {
            return BrepSolid.FromXml(SourceSolid.ToXml());
        }

        /// <summary>
        /// Sets the attribute on every entity that shows this body.
        /// </summary>
        public void SetAttribute<T>(string key, T value)
        {
            mEntities.ForEach(entity => entity.SetAttribute(key, value));
        }
        #endregion
    }

    /// <summary>
    /// A group of entities with attributes; assemblies nest through their parent.
    /// </summary>
    public class Assembly : ModelElement
    {
        #region Fields
        private readonly List<Entity> mEntities = new List<Entity>();
        #endregion

        #region Constructors
        public Assembly(StruWalkerModel model)
            : base(model)
        {
        }
        #endregion

        #region Properties
        public IEnumerable<Entity> Entities
        {
            get { return mEntities; }
        }

        public Assembly ParentAssembly { get; set; }
        #endregion

        #region Methods
        public void AddEntity(Entity entity)
        {
            mEntities.Add(entity);
            entity.ParentAssembly = this;
        }

        /// <summary>
        /// The assemblies whose parent is this one, with their own children when recursive.
        /// </summary>
        public IEnumerable<Assembly> GetChildAssemblies(bool recursive)
        {
            foreach (Assembly child in ParentModel.Assemblies.Where(assembly => assembly.ParentAssembly == this).ToList())
            {
                yield return child;
                if (recursive)
                {
                    foreach (Assembly grandChild in child.GetChildAssemblies(true))
                    {
                        yield return grandChild;
                    }
                }
            }
        }
        #endregion
    }
}
