// Stand-in for the host's Open API (plug-ins): the attributes that describe a plug-in and its data fields.
namespace Tekla.Structures.Plugins
{
    using System;

    /// <summary>
    /// Names the plug-in.
    /// </summary>
    public class PluginAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginAttribute"/> class.
        /// </summary>
        public PluginAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the plug-in's name.
        /// </summary>
        public string Name { get; }
    }

    /// <summary>
    /// Names the full type name of the plug-in's dialog form.
    /// </summary>
    public class PluginUserInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginUserInterfaceAttribute"/> class.
        /// </summary>
        public PluginUserInterfaceAttribute(string description)
        {
            Description = description;
        }

        /// <summary>
        /// Gets the dialog form's full type name.
        /// </summary>
        public string Description { get; }
    }

    /// <summary>
    /// Tells whether the plug-in depends on its input objects.
    /// </summary>
    public class InputObjectDependencyAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputObjectDependencyAttribute"/> class.
        /// </summary>
        public InputObjectDependencyAttribute(PluginBase.InputObjectDependency dependency)
        {
            Dependency = dependency;
        }

        /// <summary>
        /// Gets the dependency.
        /// </summary>
        public PluginBase.InputObjectDependency Dependency { get; }
    }

    /// <summary>
    /// Binds a public field of a plug-in's data object to a dialog attribute name.
    /// </summary>
    public class StructuresFieldAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuresFieldAttribute"/> class.
        /// </summary>
        public StructuresFieldAttribute(string attributeName)
        {
            AttributeName = attributeName;
        }

        /// <summary>
        /// Gets the dialog attribute name.
        /// </summary>
        public string AttributeName { get; }
    }
}
