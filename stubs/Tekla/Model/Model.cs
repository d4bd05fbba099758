// Stand-in for the host's Open API (Tekla.Structures.Model): the model connection, its info, object selection and the work plane.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// The open model: connected when TEKLA_MODEL_PATH names a folder with a model.xml.
    /// </summary>
    public class Model
    {
        public bool GetConnectionStatus()
        {
            return ModelStore.Document != null;
        }

        public ModelInfo GetInfo()
        {
            return new ModelInfo
            {
                ModelPath = ModelStore.ModelPath ?? string.Empty,
                ModelName = ModelStore.Document == null ? null : Xml.S(ModelStore.Document.Root, "name")
            };
        }

        /// <summary>
        /// The project: the &lt;Model&gt; element itself, whose user properties (GUID) are its own.
        /// </summary>
        public ProjectInfo GetProjectInfo()
        {
            if (ModelStore.Document == null)
            {
                return null;
            }
            ProjectInfo projectInfo = new ProjectInfo();
            projectInfo.Load(ModelStore.Document.Root);
            return projectInfo;
        }

        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector();
        }

        public WorkPlaneHandler GetWorkPlaneHandler()
        {
            return new WorkPlaneHandler();
        }

        /// <summary>
        /// The object with that id, read in the current work plane; null when there is none.
        /// </summary>
        public ModelObject SelectModelObject(Identifier identifier)
        {
            ModelObject modelObject = ModelStore.Find(identifier.ID);
            modelObject?.Select();
            return modelObject;
        }

        /// <summary>
        /// Writes the modified objects back to model.xml.
        /// </summary>
        public bool CommitChanges()
        {
            ModelStore.Save();
            return ModelStore.Document != null;
        }
    }

    public class ModelInfo
    {
        public string ModelPath { get; set; }
        public string ModelName { get; set; }
    }

    public class ProjectInfo : ModelObject
    {
    }

    /// <summary>
    /// Model objects; each is read again in the current work plane when the enumerator reaches it.
    /// </summary>
    public class ModelObjectEnumerator : ItemEnumerator<ModelObject>
    {
        internal ModelObjectEnumerator(IEnumerable<ModelObject> objects) : base(objects)
        {
        }

        public override bool MoveNext()
        {
            bool moved = base.MoveNext();
            if (moved)
            {
                Current.Select();
            }
            return moved;
        }
    }

    public class ModelObjectSelector
    {
        /// <summary>
        /// Every object that is of one of the given types, in file order.
        /// </summary>
        public ModelObjectEnumerator GetAllObjectsWithType(Type[] types)
        {
            return new ModelObjectEnumerator(ModelStore.Objects.Where(o => types.Any(t => t.IsInstanceOfType(o))));
        }
    }

    #region Work plane

    /// <summary>
    /// A work plane given in global coordinates; the default is the global plane.
    /// </summary>
    public class TransformationPlane
    {
        private readonly CoordinateSystem mSystem;

        public TransformationPlane() : this(new CoordinateSystem())
        {
        }

        public TransformationPlane(CoordinateSystem coordinateSystem)
        {
            Vector axisX = coordinateSystem.AxisX.GetNormal();
            Vector axisZ = axisX.Cross(coordinateSystem.AxisY).GetNormal();
            mSystem = new CoordinateSystem(new Point(coordinateSystem.Origin), axisX, axisZ.Cross(axisX));
        }

        /// <summary>
        /// Global coordinates in this plane; a direction is turned but not moved.
        /// </summary>
        internal Point ToLocal(Point global, bool isPosition)
        {
            Vector relative = new Vector(isPosition ? global - mSystem.Origin : global);
            Vector axisZ = mSystem.AxisX.Cross(mSystem.AxisY);
            return new Point(relative.Dot(mSystem.AxisX), relative.Dot(mSystem.AxisY), relative.Dot(axisZ));
        }
    }

    public class WorkPlaneHandler
    {
        public TransformationPlane GetCurrentTransformationPlane()
        {
            return WorkPlane.Current;
        }

        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            WorkPlane.Current = plane;
            return true;
        }
    }

    #endregion
}
