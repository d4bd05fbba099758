// Stand-in for the host's Open API (plug-in dialogs): the base form of a plug-in's dialog, with the host's part of OK.
namespace Tekla.Structures.Dialog
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using Tekla.Structures.Plugins;

    /// <summary>
    /// A plug-in dialog whose controls are bound to attribute names through <see cref="structuresExtender"/>.
    /// Apply takes the bound values whose filter box is ticked; Modify runs the plug-in with them.
    /// </summary>
    public class PluginFormBase : Form
    {
        #region Fields

        /// <summary>
        /// The controls' bindings, set by the derived form's designer code.
        /// </summary>
        protected internal StructuresExtender structuresExtender = new StructuresExtender();

        /// <summary>
        /// The applied attribute values by attribute name: ints for "Integer", strings otherwise.
        /// </summary>
        private readonly Dictionary<string, object> mAppliedValues = new Dictionary<string, object>();

        #endregion

        #region Methods

        /// <summary>
        /// Sets the control's bound property, converting the value to the property's type.
        /// </summary>
        public void SetAttributeValue(Control control, object value)
        {
            PropertyInfo property = BoundProperty(control);
            property.SetValue(control, Convert.ChangeType(value, property.PropertyType));
        }

        /// <summary>
        /// Takes the values of the bound controls whose filter box is ticked into the applied values.
        /// </summary>
        public void Apply()
        {
            foreach (var pair in ValueControls())
            {
                string name = pair.Value.AttributeName;
                if (!structuresExtender.Bindings.Any(p => p.Value.IsFilter && p.Value.AttributeName == name && !((CheckBox)p.Key).Checked))
                {
                    object value = BoundProperty(pair.Key).GetValue(pair.Key);
                    mAppliedValues[name] = pair.Value.TypeName == "Integer" ? (object)Convert.ToInt32(value) : Convert.ToString(value);
                }
            }
        }

        /// <summary>
        /// Does the host's part: builds the data object of the plug-in whose user interface is this form from
        /// the applied values (unset strings empty, unset numbers 0) and runs the plug-in.
        /// </summary>
        public void Modify()
        {
            Type pluginType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttribute<PluginUserInterfaceAttribute>()?.Description == GetType().FullName);
            ConstructorInfo constructor = pluginType.GetConstructors()[0];
            object data = Activator.CreateInstance(constructor.GetParameters()[0].ParameterType);
            foreach (FieldInfo field in data.GetType().GetFields())
            {
                StructuresFieldAttribute attribute = field.GetCustomAttribute<StructuresFieldAttribute>();
                object value;
                if (attribute != null && mAppliedValues.TryGetValue(attribute.AttributeName, out value))
                {
                    field.SetValue(data, Convert.ChangeType(value, field.FieldType));
                }
                else if (attribute != null && field.FieldType == typeof(string))
                {
                    field.SetValue(data, string.Empty);
                }
            }

            // The host runs plug-ins in the model folder, so a path stored relative to it resolves there.
            if (Tekla.Structures.Model.ModelStore.ModelPath != null)
            {
                Environment.CurrentDirectory = Tekla.Structures.Model.ModelStore.ModelPath;
            }
            ((PluginBase)constructor.Invoke(new[] { data })).Run(new List<PluginBase.InputDefinition>());
        }

        /// <summary>
        /// Ticks every filter box, or unticks them all when all are ticked.
        /// </summary>
        public void ToggleSelection()
        {
            List<CheckBox> filters = structuresExtender.Bindings.Where(p => p.Value.IsFilter).Select(p => (CheckBox)p.Key).ToList();
            bool check = !filters.All(f => f.Checked);
            foreach (CheckBox filter in filters)
            {
                filter.Checked = check;
            }
        }

        /// <summary>
        /// Writes the bound values as lines "attribute=value" to the file.
        /// </summary>
        internal void SaveValues(string path)
        {
            File.WriteAllLines(path, ValueControls().Select(p => p.Value.AttributeName + "=" + BoundProperty(p.Key).GetValue(p.Key)));
        }

        /// <summary>
        /// Sets the bound controls from the lines of a file written by <see cref="SaveValues"/>.
        /// </summary>
        internal void LoadValues(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                foreach (var pair in ValueControls().Where(p => p.Value.AttributeName == line.Substring(0, split)))
                {
                    SetAttributeValue(pair.Key, line.Substring(split + 1));
                }
            }
        }

        /// <summary>
        /// Gets the controls that hold attribute values: bound to a name and not a filter box.
        /// </summary>
        private IEnumerable<KeyValuePair<Control, StructuresExtender.Binding>> ValueControls()
        {
            return structuresExtender.Bindings.Where(p => p.Value.AttributeName != null && !p.Value.IsFilter);
        }

        /// <summary>
        /// Gets the control's bound property.
        /// </summary>
        private PropertyInfo BoundProperty(Control control)
        {
            return control.GetType().GetProperty(structuresExtender.Bindings[control].PropertyName);
        }

        #endregion
    }
}
