// Stand-in for the review viewer library's geometry factories: the exporter imports the namespace but uses none of it.
namespace AC.Shared.Geometry.Factories
{
    /// <summary>
    /// Gives the namespace a type so the exporter's using directive resolves.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
