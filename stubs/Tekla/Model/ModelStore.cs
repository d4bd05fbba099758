// Stand-in for the host's Open API (Tekla.Structures.Model): the open model, read from model.xml in the folder named by TEKLA_MODEL_PATH, the work plane and small XML readers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// model.xml of the folder named by TEKLA_MODEL_PATH, loaded once per process and again when
    /// the variable names another folder.
    /// </summary>
    internal static class ModelStore
    {
        #region Fields

        private static string mLoadedPath;
        private static XDocument mDocument;
        private static List<ModelObject> mObjects = new List<ModelObject>();

        #endregion

        #region Properties

        /// <summary>
        /// The model folder; null when the variable is unset.
        /// </summary>
        internal static string ModelPath
        {
            get { return Environment.GetEnvironmentVariable("TEKLA_MODEL_PATH"); }
        }

        /// <summary>
        /// The model document; null when the folder has no model.xml (no model is open).
        /// </summary>
        internal static XDocument Document
        {
            get
            {
                Load();
                return mDocument;
            }
        }

        /// <summary>
        /// Every object under &lt;Objects&gt;, in file order, loaded in the work plane current at loading.
        /// </summary>
        internal static List<ModelObject> Objects
        {
            get
            {
                Load();
                return mObjects;
            }
        }

        internal static XElement Catalog
        {
            get { return Document?.Root.Element("Catalog"); }
        }

        #endregion

        #region Methods

        internal static ModelObject Find(int id)
        {
            return Objects.FirstOrDefault(o => o.Identifier.ID == id);
        }

        internal static void Save()
        {
            Document?.Save(Path.Combine(ModelPath, "model.xml"));
        }

        /// <summary>
        /// Reads model.xml when the model folder changed. Each child of &lt;Objects&gt; becomes an
        /// instance of the model class of its element name; all are made before any is loaded, so
        /// one object may look up another while it loads.
        /// </summary>
        private static void Load()
        {
            string path = ModelPath;
            if (path == mLoadedPath)
            {
                return;
            }
            mLoadedPath = path;
            mObjects = new List<ModelObject>();
            string file = path == null ? null : Path.Combine(path, "model.xml");
            mDocument = file != null && File.Exists(file) ? XDocument.Load(file) : null;
            if (mDocument == null)
            {
                return;
            }
            foreach (XElement element in mDocument.Root.Element("Objects")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                Type type = typeof(ModelStore).Assembly.GetType("Tekla.Structures.Model." + element.Name.LocalName);
                if (type != null && typeof(ModelObject).IsAssignableFrom(type))
                {
                    ModelObject modelObject = (ModelObject)Activator.CreateInstance(type, true);
                    modelObject.Element = element;
                    modelObject.Identifier = new Identifier(Xml.I(element, "id"));
                    mObjects.Add(modelObject);
                }
            }
            foreach (ModelObject modelObject in mObjects)
            {
                modelObject.Load(modelObject.Element);
            }
        }

        #endregion
    }

    /// <summary>
    /// Converts global coordinates into the current work plane.
    /// </summary>
    internal static class WorkPlane
    {
        internal static TransformationPlane Current = new TransformationPlane();

        internal static Point ToCurrent(Point global)
        {
            return Current.ToLocal(global, true);
        }

        internal static Vector ToCurrent(Vector global)
        {
            return new Vector(Current.ToLocal(global, false));
        }

        internal static CoordinateSystem ToCurrent(CoordinateSystem global)
        {
            return new CoordinateSystem(ToCurrent(global.Origin), ToCurrent(global.AxisX), ToCurrent(global.AxisY));
        }
    }

    /// <summary>
    /// Attribute readers for model.xml (numbers in invariant culture).
    /// </summary>
    internal static class Xml
    {
        /// <summary>
        /// A point from "x y z".
        /// </summary>
        internal static Point P(string text)
        {
            double[] values = text.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Point(values[0], values[1], values[2]);
        }

        internal static double D(XElement e, string attr, double dflt = 0)
        {
            string text = S(e, attr);
            return text == null ? dflt : double.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static int I(XElement e, string attr, int dflt = 0)
        {
            string text = S(e, attr);
            return text == null ? dflt : int.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static string S(XElement e, string attr, string dflt = null)
        {
            return (string)e.Attribute(attr) ?? dflt;
        }

        internal static bool B(XElement e, string attr, bool dflt = false)
        {
            string text = S(e, attr);
            return text == null ? dflt : text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "1";
        }
    }
}
