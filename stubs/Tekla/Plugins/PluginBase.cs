// Stand-in for the host's Open API (plug-ins): the base class a plug-in derives from.
namespace Tekla.Structures.Plugins
{
    using System.Collections.Generic;

    /// <summary>
    /// A plug-in the host runs with its data object; the dialog's Modify builds the data object and calls Run.
    /// </summary>
    public abstract class PluginBase
    {
        #region Nested types

        /// <summary>
        /// Whether the plug-in is run again when its input objects change.
        /// </summary>
        public enum InputObjectDependency
        {
            NOT_DEPENDENT
        }

        /// <summary>
        /// One picked input of the plug-in.
        /// </summary>
        public class InputDefinition
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the plug-in's picked input.
        /// </summary>
        public abstract List<InputDefinition> DefineInput();

        /// <summary>
        /// Runs the plug-in with the given input.
        /// </summary>
        public abstract bool Run(List<InputDefinition> Input);

        #endregion
    }
}
