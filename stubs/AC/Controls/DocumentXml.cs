// Stand-in for the review viewer's document library: the document's XML form (layout in stubs/AC/FORMAT.md).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.StruCad;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Writes a document as XML and reads it back. Entities and assemblies are numbered from 1 in each model, and
    /// links between them (parents, members, weld parts, Gantt tasks) use these numbers.
    /// </summary>
    internal static class DocumentXml
    {
        #region Writing
        internal static XElement Write(StruWalkerDocument document)
        {
            return new XElement("Document",
                new XAttribute("FormatVersion", document.FormatVersion),
                new XAttribute("ModelID", document.ModelID),
                new XAttribute("Units", document.Units),
                new XAttribute("AmbientColor", document.AmbientColor.ToArgb().ToString("X8")),
                new XAttribute("GridColor", document.GridColor.ToArgb().ToString("X8")),
                new XAttribute("DisplayGrid", document.DisplayGrid),
                document.Models.Select(WriteModel));
        }

        private static XElement WriteModel(StruWalkerModel model)
        {
            Dictionary<Entity, int> entityIds = Number(model.Entities);
            Dictionary<Assembly, int> assemblyIds = Number(model.Assemblies);
            return new XElement("Model",
                Attribute("Name", model.Name),
                Attribute("Identifier", model.Identifier),
                new XAttribute("Source", model.Source),
                new XAttribute("WeldStandard", model.WeldStandard),
                new XAttribute("Transform", Matrix4.ToText(model.ModelTransform)),
                new XElement("AttributeDefinitions", model.AttributeDefinitions.Select(definition => new XElement("AttributeDefinition",
                    new XAttribute("Name", definition.Name),
                    Attribute("Key", definition.Key),
                    new XAttribute("Type", definition.DataType.FullName),
                    new XAttribute("User", definition.IsUserAttribute)))),
                new XElement("Entities", entityIds.Keys.Select(entity => WriteEntity(entity, entityIds))),
                new XElement("Assemblies", assemblyIds.Keys.Select(assembly => new XElement("Assembly",
                    new XAttribute("Id", assemblyIds[assembly]),
                    Reference("Parent", assembly.ParentAssembly, assemblyIds),
                    new XAttribute("Entities", References(assembly.Entities, entityIds)),
                    WriteAttributes(assembly)))),
                new XElement("Profiles", model.Profiles.Select(profile => Reflect("Profile", profile))),
                new XElement("Grid",
                    model.Grid.Lines.Select(line => new XElement("Line",
                        Attribute("Label", line.Label),
                        new XAttribute("Start", line.Start),
                        new XAttribute("End", line.End))),
                    model.Grid.GridLevels.Select(level => new XElement("Level", new XAttribute("Label", level.Key), new XAttribute("Z", level.Value)))),
                new XElement("Drawings", model.DrawingsContainer.mFiles.Keys.Select(name => new XElement("File", new XAttribute("Name", name)))),
                new XElement("CamFiles", model.CamFileContainer.mFiles.Keys.Select(name => new XElement("File", new XAttribute("Name", name)))),
                new XElement("GanttCharts", model.GanttCharts.Values.Select(chart => WriteGanttChart(chart, entityIds))));
        }

        private static XElement WriteEntity(Entity entity, Dictionary<Entity, int> entityIds)
        {
            Weld weld = entity as Weld;
            return new XElement("Entity",
                new XAttribute("Id", entityIds[entity]),
                Attribute("InstanceID", entity.InstanceID),
                Reference("Parent", entity.ParentEntity, entityIds),
                new XAttribute("Color", entity.DisplayColor.ToArgb().ToString("X8")),
                new XAttribute("Transform", Matrix4.ToText(entity.EntityTransform)),
                WriteAttributes(entity),
                entity.Body == null ? null : new XElement("Body", entity.Body.SourceSolid.ToXml()),
                weld == null ? null : new XElement("Weld",
                    Reference("Main", weld.MainEntity, entityIds),
                    Reference("Secondary", weld.SecondaryEntity, entityIds),
                    new XAttribute("Length", weld.Length),
                    new XAttribute("History", weld.History),
                    new XAttribute("Polygon", string.Join(";", weld.Polygon)),
                    Reflect("Data", weld.Data)));
        }

        private static IEnumerable<XElement> WriteAttributes(ModelElement element)
        {
            return element.Attributes.Where(attribute => attribute.Value != null).Select(attribute => new XElement("Attribute",
                new XAttribute("Key", attribute.Key.Key ?? attribute.Key.Name),
                new XAttribute("Value", ValueText(attribute.Value))));
        }

        private static XElement WriteGanttChart(GanttChartDocument chart, Dictionary<Entity, int> entityIds)
        {
            XDocument data = new XDocument();
            using (XmlWriter writer = data.CreateWriter())
            {
                chart.ChartData.WriteXml(writer, XmlWriteMode.WriteSchema);
            }
            return new XElement("GanttChart",
                new XAttribute("Key", chart.Definition.Key ?? chart.Definition.Name),
                new XElement("Calendar", chart.Calendar.Select(day => new XElement("Day",
                    new XAttribute("Name", day.Key),
                    new XAttribute("Working", day.Value.First),
                    new XAttribute("Times", string.Join(" ", day.Value.Second.Select(time => XmlConvert.ToString(time, XmlDateTimeSerializationMode.RoundtripKind))))))),
                chart.TaskEntities.Select(task => new XElement("Task",
                    new XAttribute("Id", task.Key),
                    new XAttribute("Entities", References(task.Value, entityIds)))),
                new XElement("Data", data.Root));
        }

        /// <summary>
        /// An element with one XML attribute per simple property of the value and one child per object property.
        /// </summary>
        private static XElement Reflect(string name, object value)
        {
            return new XElement(name, value.GetType().GetProperties()
                .Select(property => new { property.Name, Value = property.GetValue(value) })
                .Where(property => property.Value != null)
                .Select(property => property.Value is string || property.Value.GetType().IsValueType
                    ? (object)new XAttribute(property.Name, property.Value)
                    : Reflect(property.Name, property.Value)));
        }

        private static Dictionary<T, int> Number<T>(IEnumerable<T> items)
        {
            Dictionary<T, int> ids = new Dictionary<T, int>();
            foreach (T item in items.Where(item => !ids.ContainsKey(item)))
            {
                ids.Add(item, ids.Count + 1);
            }
            return ids;
        }

        private static XAttribute Attribute(string name, string value)
        {
            return value == null ? null : new XAttribute(name, value);
        }

        private static XAttribute Reference<T>(string name, T item, Dictionary<T, int> ids)
        {
            int id;
            return item != null && ids.TryGetValue(item, out id) ? new XAttribute(name, id) : null;
        }

        private static string References<T>(IEnumerable<T> items, Dictionary<T, int> ids)
        {
            return string.Join(" ", items.Where(ids.ContainsKey).Select(item => ids[item]));
        }

        /// <summary>
        /// Units are written as numbers in mm, mm², mm³ and kg, other values in XML form (vectors as "x y z").
        /// </summary>
        private static object ValueText(object value)
        {
            if (value is Length)
            {
                return ((Length)value).Millimeters;
            }
            if (value is Area)
            {
                return ((Area)value).MillimetersSquared;
            }
            if (value is Volume)
            {
                return ((Volume)value).MillimetersCubed;
            }
            if (value is Mass)
            {
                return ((Mass)value).Kilograms;
            }
            return value;
        }
        #endregion

        #region Reading
        internal static StruWalkerDocument Read(XElement root)
        {
            StruWalkerDocument document = new StruWalkerDocument((byte)(int)root.Attribute("FormatVersion"));
            document.ModelID = (string)root.Attribute("ModelID");
            document.Units = ParseEnum<UnitsOfMeasurement>(root.Attribute("Units"));
            document.AmbientColor = ReadColor(root.Attribute("AmbientColor"));
            document.GridColor = ReadColor(root.Attribute("GridColor"));
            document.DisplayGrid = (bool)root.Attribute("DisplayGrid");
            foreach (XElement modelElement in root.Elements("Model"))
            {
                document.AddModel(ReadModel(modelElement));
            }
            return document;
        }

        private static StruWalkerModel ReadModel(XElement modelElement)
        {
            StruWalkerModel model = new StruWalkerModel(ParseEnum<StruWalkerModel.ModelSource>(modelElement.Attribute("Source")));
            model.Name = (string)modelElement.Attribute("Name");
            model.Identifier = (string)modelElement.Attribute("Identifier");
            model.WeldStandard = ParseEnum<Weld.WeldStandard>(modelElement.Attribute("WeldStandard"));
            model.ModelTransform = Matrix4.Parse((string)modelElement.Attribute("Transform"));

            foreach (XElement definitionElement in modelElement.Element("AttributeDefinitions").Elements())
            {
                string typeName = (string)definitionElement.Attribute("Type");
                Type type = Type.GetType(typeName) ?? typeof(DocumentXml).Assembly.GetType(typeName);
                string name = (string)definitionElement.Attribute("Name");
                AttributeDefinition definition = (bool)definitionElement.Attribute("User")
                    ? model.AddUserAttributeDefinition(name, type)
                    : model.AddAttributeDefinition(name, type);
                definition.Key = (string)definitionElement.Attribute("Key");
            }

            Dictionary<string, Entity> entities = new Dictionary<string, Entity>();
            foreach (XElement entityElement in modelElement.Element("Entities").Elements())
            {
                XElement bodyElement = entityElement.Element("Body");
                Body body = bodyElement == null ? null : new Body(model, BrepSolid.FromXml(bodyElement.Elements().First()), false);
                Entity entity = new Entity(model, body, Matrix4.Parse((string)entityElement.Attribute("Transform")),
                    ReadColor(entityElement.Attribute("Color")));
                entity.SetInstanceID((string)entityElement.Attribute("InstanceID"));
                ReadAttributes(entity, entityElement);
                entities.Add((string)entityElement.Attribute("Id"), entity);
                model.AddEntity(entity);
            }
            foreach (XElement entityElement in modelElement.Element("Entities").Elements().Where(element => element.Attribute("Parent") != null))
            {
                entities[(string)entityElement.Attribute("Id")].ParentEntity = entities[(string)entityElement.Attribute("Parent")];
            }

            Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();
            foreach (XElement assemblyElement in modelElement.Element("Assemblies").Elements())
            {
                Assembly assembly = new Assembly(model);
                ReadAttributes(assembly, assemblyElement);
                assemblies.Add((string)assemblyElement.Attribute("Id"), assembly);
                model.AddAssembly(assembly);
            }
            foreach (XElement assemblyElement in modelElement.Element("Assemblies").Elements())
            {
                Assembly assembly = assemblies[(string)assemblyElement.Attribute("Id")];
                if (assemblyElement.Attribute("Parent") != null)
                {
                    assembly.ParentAssembly = assemblies[(string)assemblyElement.Attribute("Parent")];
                }
                foreach (string id in ((string)assemblyElement.Attribute("Entities")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    assembly.AddEntity(entities[id]);
                }
            }

            foreach (XElement lineElement in modelElement.Element("Grid").Elements("Line"))
            {
                model.Grid.AddGridLine((string)lineElement.Attribute("Label"), Vector3.Parse((string)lineElement.Attribute("Start")),
                    Vector3.Parse((string)lineElement.Attribute("End")));
            }
            foreach (XElement levelElement in modelElement.Element("Grid").Elements("Level"))
            {
                model.Grid.GridLevels.Add((string)levelElement.Attribute("Label"), (double)levelElement.Attribute("Z"));
            }
            return model;
        }

        /// <summary>
        /// Reads each value as the type of its definition; a key with no definition gets a string definition.
        /// </summary>
        private static void ReadAttributes(ModelElement element, XElement source)
        {
            foreach (XElement attributeElement in source.Elements("Attribute"))
            {
                string key = (string)attributeElement.Attribute("Key");
                AttributeDefinition definition = element.ParentModel.GetAttributeDefinition(key)
                    ?? element.ParentModel.AddAttributeDefinition(key, typeof(string));
                element.Attributes[definition] = ReadValue(attributeElement.Attribute("Value"), definition.DataType);
            }
        }

        private static object ReadValue(XAttribute value, Type type)
        {
            if (type == typeof(int))
            {
                return (int)value;
            }
            if (type == typeof(double))
            {
                return (double)value;
            }
            if (type == typeof(float))
            {
                return (float)value;
            }
            if (type == typeof(bool))
            {
                return (bool)value;
            }
            if (type == typeof(DateTime))
            {
                return (DateTime)value;
            }
            if (type == typeof(Length))
            {
                return (Length)(double)value;
            }
            if (type == typeof(Area))
            {
                return (Area)(double)value;
            }
            if (type == typeof(Volume))
            {
                return (Volume)(double)value;
            }
            if (type == typeof(Mass))
            {
                return (Mass)(double)value;
            }
            if (type == typeof(Vector3))
            {
                return Vector3.Parse(value.Value);
            }
            return value.Value;
        }

        private static Color ReadColor(XAttribute color)
        {
            return Color.FromArgb(int.Parse((string)color, NumberStyles.HexNumber));
        }

        private static T ParseEnum<T>(XAttribute value)
        {
            return (T)Enum.Parse(typeof(T), (string)value);
        }
        #endregion
    }
}
