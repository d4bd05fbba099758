// Stand-in for the host's Open API (plug-in dialogs): binds a dialog's controls to attribute names.
namespace Tekla.Structures.Dialog
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Holds, for each control of a plug-in dialog, the attribute it is bound to, the attribute's type,
    /// the bound property and whether the control is the attribute's filter box.
    /// </summary>
    public class StructuresExtender
    {
        #region Nested types

        /// <summary>
        /// The binding of one control.
        /// </summary>
        internal class Binding
        {
            internal string AttributeName;
            internal string TypeName;
            internal string PropertyName;
            internal bool IsFilter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bindings by control, in the order the controls were first bound.
        /// </summary>
        internal Dictionary<Control, Binding> Bindings { get; } = new Dictionary<Control, Binding>();

        #endregion

        #region Methods

        /// <summary>
        /// Binds the control to the attribute name.
        /// </summary>
        public void SetAttributeName(Control control, string name)
        {
            Get(control).AttributeName = name;
        }

        /// <summary>
        /// Sets the attribute's type ("Integer", "String") the control's value is taken as.
        /// </summary>
        public void SetAttributeTypeName(Control control, string typeName)
        {
            Get(control).TypeName = typeName;
        }

        /// <summary>
        /// Sets the control's property that holds the value ("Checked", "Text", "SelectedIndex").
        /// </summary>
        public void SetBindPropertyName(Control control, string propertyName)
        {
            Get(control).PropertyName = propertyName;
        }

        /// <summary>
        /// Marks the control as the filter box of its attribute: the value is applied only while it is ticked.
        /// </summary>
        public void SetIsFilter(Control control, bool isFilter)
        {
            Get(control).IsFilter = isFilter;
        }

        /// <summary>
        /// Gets the control's binding, adding an empty one the first time.
        /// </summary>
        private Binding Get(Control control)
        {
            Binding binding;
            if (!Bindings.TryGetValue(control, out binding))
            {
                binding = new Binding();
                Bindings.Add(control, binding);
            }

            return binding;
        }

        #endregion
    }
}
