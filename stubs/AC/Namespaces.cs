// Stand-in for the review viewer's document library: namespaces and types the exporter imports or aliases but never uses.
namespace AC.Shared.Configuration
{
    /// <summary>
    /// Gives the namespace a type so the exporter's using directive resolves.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace AC.Shared.UILogic
{
    /// <summary>
    /// Gives the namespace a type so the exporter's using directive resolves.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace AC.Shared.StruCad.DBObjects
{
    /// <summary>
    /// Gives the namespace the exporter aliases a type.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// An entity made of faces; the exporter only aliases it.
    /// </summary>
    public class FaceEntity
    {
    }
}

namespace AC.Applications.StruWalker.Controls.Welding.Standards
{
    /// <summary>
    /// Gives the namespace a type so the exporter's using directive resolves.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace AC.Applications.StruWalker.Controls.Helpers
{
    /// <summary>
    /// Gives the namespace a type so the exporter's using directive resolves.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace AC.Applications.StruWalker.Controls.Report
{
    /// <summary>
    /// Gives the namespace a type so the exporter's using directive resolves.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace ACELibrary.Processes
{
    /// <summary>
    /// The process interface the exporter aliases but does not call.
    /// </summary>
    public static class IfcProcessInterface
    {
    }
}
