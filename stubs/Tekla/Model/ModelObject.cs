// Stand-in for the host's Open API (Tekla.Structures.Model): the model object with its report and user properties, phase and coordinate system.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// An object of model.xml. Report and user properties are its &lt;Report name type value/&gt;
    /// and &lt;User name type value/&gt; children (type string, double or int; string when left
    /// out); they are read from and written to the element itself.
    /// </summary>
    public abstract class ModelObject
    {
        #region Fields

        private CoordinateSystem mCoordinateSystem;

        #endregion

        #region Properties

        public Identifier Identifier { get; set; } = new Identifier(0);

        /// <summary>
        /// The object's element in model.xml.
        /// </summary>
        internal XElement Element { get; set; }

        #endregion

        #region Loading

        /// <summary>
        /// Reads the id and the coordinate system (attributes origin, axisX, axisY in global
        /// coordinates; the global system when left out).
        /// </summary>
        internal virtual void Load(XElement element)
        {
            Element = element;
            Identifier = new Identifier(Xml.I(element, "id"));
            mCoordinateSystem = new CoordinateSystem(
                Xml.P(Xml.S(element, "origin", "0 0 0")),
                new Vector(Xml.P(Xml.S(element, "axisX", "1 0 0"))),
                new Vector(Xml.P(Xml.S(element, "axisY", "0 1 0"))));
        }

        /// <summary>
        /// Reads the object again, so its geometry follows the current work plane.
        /// </summary>
        public virtual bool Select()
        {
            if (Element == null)
            {
                return false;
            }
            Load(Element);
            return true;
        }

        /// <summary>
        /// Property changes are already in the element; CommitChanges writes them to the file.
        /// </summary>
        public virtual bool Modify()
        {
            return Element != null;
        }

        /// <summary>
        /// The object's coordinate system in the current work plane.
        /// </summary>
        public virtual CoordinateSystem GetCoordinateSystem()
        {
            return WorkPlane.ToCurrent(mCoordinateSystem);
        }

        /// <summary>
        /// The phase named by the phase attribute, from &lt;Phases&gt; of the model.
        /// </summary>
        public bool GetPhase(out Phase phase)
        {
            phase = new Phase();
            if (Element?.Attribute("phase") == null)
            {
                return false;
            }
            int number = Xml.I(Element, "phase");
            XElement definition = ModelStore.Document?.Root.Element("Phases")?.Elements("Phase")
                .FirstOrDefault(p => Xml.I(p, "number") == number);
            phase.PhaseNumber = number;
            phase.PhaseName = definition == null ? string.Empty : Xml.S(definition, "name", string.Empty);
            return true;
        }

        #endregion

        #region Report properties

        public bool GetReportProperty(string name, ref string value)
        {
            return Get("Report", name, ref value);
        }

        public bool GetReportProperty(string name, ref double value)
        {
            return Get("Report", name, ref value);
        }

        public bool GetReportProperty(string name, ref int value)
        {
            return Get("Report", name, ref value);
        }

        /// <summary>
        /// Adds each named string property found to values; true when any was found.
        /// </summary>
        public bool GetStringReportProperties(ArrayList names, ref Hashtable values)
        {
            return GetMany<string>(names, values);
        }

        public bool GetDoubleReportProperties(ArrayList names, ref Hashtable values)
        {
            return GetMany<double>(names, values);
        }

        public bool GetIntegerReportProperties(ArrayList names, ref Hashtable values)
        {
            return GetMany<int>(names, values);
        }

        #endregion

        #region User properties

        public bool GetUserProperty(string name, ref string value)
        {
            return Get("User", name, ref value);
        }

        public bool GetUserProperty(string name, ref double value)
        {
            return Get("User", name, ref value);
        }

        public bool GetUserProperty(string name, ref int value)
        {
            return Get("User", name, ref value);
        }

        /// <summary>
        /// Adds every string user property to values; true when there was any.
        /// </summary>
        public bool GetStringUserProperties(ref Hashtable values)
        {
            return GetAll<string>(values);
        }

        public bool GetDoubleUserProperties(ref Hashtable values)
        {
            return GetAll<double>(values);
        }

        public bool GetIntegerUserProperties(ref Hashtable values)
        {
            return GetAll<int>(values);
        }

        public bool SetUserProperty(string name, string value)
        {
            return Set(name, "string", value);
        }

        public bool SetUserProperty(string name, double value)
        {
            return Set(name, "double", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public bool SetUserProperty(string name, int value)
        {
            return Set(name, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Property helpers

        /// <summary>
        /// The property elements of a kind (Report or User) whose type is that of T.
        /// </summary>
        private IEnumerable<XElement> Properties<T>(string kind)
        {
            string type = typeof(T) == typeof(double) ? "double" : typeof(T) == typeof(int) ? "int" : "string";
            return Element == null ? Enumerable.Empty<XElement>() : Element.Elements(kind).Where(p => Xml.S(p, "type", "string") == type);
        }

        private static T Value<T>(XElement property)
        {
            return (T)Convert.ChangeType(Xml.S(property, "value", string.Empty), typeof(T), CultureInfo.InvariantCulture);
        }

        private bool Get<T>(string kind, string name, ref T value)
        {
            XElement property = Properties<T>(kind).FirstOrDefault(p => Xml.S(p, "name") == name);
            if (property == null)
            {
                return false;
            }
            value = Value<T>(property);
            return true;
        }

        private bool GetMany<T>(ArrayList names, Hashtable values)
        {
            bool found = false;
            foreach (XElement property in Properties<T>("Report"))
            {
                string name = Xml.S(property, "name");
                if (names.Contains(name))
                {
                    values[name] = Value<T>(property);
                    found = true;
                }
            }
            return found;
        }

        private bool GetAll<T>(Hashtable values)
        {
            bool found = false;
            foreach (XElement property in Properties<T>("User"))
            {
                values[Xml.S(property, "name")] = Value<T>(property);
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Writes a user property into the element, replacing one of the same name.
        /// </summary>
        private bool Set(string name, string type, string value)
        {
            if (Element == null)
            {
                return false;
            }
            Element.Elements("User").Where(p => Xml.S(p, "name") == name).Remove();
            Element.Add(new XElement("User", new XAttribute("name", name), new XAttribute("type", type), new XAttribute("value", value)));
            return true;
        }

        #endregion
    }

    /// <summary>
    /// A named object of the model's hierarchy (attribute name).
    /// </summary>
    public class HierarchicObject : ModelObject
    {
        public string Name { get; set; }

        internal override void Load(XElement element)
        {
            base.Load(element);
            Name = Xml.S(element, "name", string.Empty);
        }
    }

    public class Phase
    {
        public int PhaseNumber { get; set; }
        public string PhaseName { get; set; }
    }
}
