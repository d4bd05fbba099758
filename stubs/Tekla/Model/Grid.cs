// Stand-in for the host's Open API (Tekla.Structures.Model): grids and grid planes read from model.xml.
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// A grid: attributes coordinateX/Y/Z and labelX/Y/Z (the host's strings, e.g. "0 2*6000"),
    /// extensionLeftX/Y and extensionRightX/Y.
    /// </summary>
    public class Grid : ModelObject
    {
        public string CoordinateX { get; set; }
        public string CoordinateY { get; set; }
        public string CoordinateZ { get; set; }
        public string LabelX { get; set; }
        public string LabelY { get; set; }
        public string LabelZ { get; set; }
        public double ExtensionLeftX { get; set; }
        public double ExtensionLeftY { get; set; }
        public double ExtensionRightX { get; set; }
        public double ExtensionRightY { get; set; }

        internal override void Load(XElement element)
        {
            base.Load(element);
            CoordinateX = Xml.S(element, "coordinateX", string.Empty);
            CoordinateY = Xml.S(element, "coordinateY", string.Empty);
            CoordinateZ = Xml.S(element, "coordinateZ", string.Empty);
            LabelX = Xml.S(element, "labelX", string.Empty);
            LabelY = Xml.S(element, "labelY", string.Empty);
            LabelZ = Xml.S(element, "labelZ", string.Empty);
            ExtensionLeftX = Xml.D(element, "extensionLeftX");
            ExtensionLeftY = Xml.D(element, "extensionLeftY");
            ExtensionRightX = Xml.D(element, "extensionRightX");
            ExtensionRightY = Xml.D(element, "extensionRightY");
        }
    }

    /// <summary>
    /// One plane of a grid: attributes label, extensionLeft, extensionRight and its plane as
    /// origin, axisX and axisY (global; the axes span the plane's extent).
    /// </summary>
    public class GridPlane : ModelObject
    {
        public string Label { get; set; }
        public Plane Plane { get; set; }
        public double ExtensionLeft { get; set; }
        public double ExtensionRight { get; set; }

        internal override void Load(XElement element)
        {
            base.Load(element);
            CoordinateSystem system = GetCoordinateSystem();
            Plane = new Plane { Origin = system.Origin, AxisX = system.AxisX, AxisY = system.AxisY };
            Label = Xml.S(element, "label", string.Empty);
            ExtensionLeft = Xml.D(element, "extensionLeft");
            ExtensionRight = Xml.D(element, "extensionRight");
        }
    }

    public class Plane
    {
        public Point Origin { get; set; }
        public Vector AxisX { get; set; }
        public Vector AxisY { get; set; }
    }
}
