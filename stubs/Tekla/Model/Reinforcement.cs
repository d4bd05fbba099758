// Stand-in for the host's Open API (Tekla.Structures.Model): reinforcement read from model.xml.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>Reinforcement bars cast into the part named by the attribute father.</summary>
    public abstract class Reinforcement : ModelObject
    {
        #region Properties
        public string Name { get; set; } = "";
        public string Grade { get; set; } = "";
        public int Class { get; set; }

        /// <summary>The id of the part the bars belong to.</summary>
        internal int FatherId { get; private set; }
        #endregion

        #region Methods
        /// <summary>How many bars there are.</summary>
        public abstract int GetNumberOfRebars();

        /// <summary>The bar at index, its points in the current work plane (model.xml gives hooks as points).</summary>
        public abstract RebarGeometry GetSingleRebar(int index, bool withHooks);

        internal override void Load(XElement element)
        {
            base.Load(element);
            Fields.Read(this, element);
            FatherId = Xml.I(element, "father");
        }
        #endregion
    }

    /// <summary>Bars of one diameter, each a <c>&lt;Bar points="x y z; ..."/&gt;</c> child in global coordinates.</summary>
    public class RebarGroup : Reinforcement
    {
        #region Fields
        private List<Point[]> mBars;
        private double mDiameter;
        #endregion

        #region Methods
        public override int GetNumberOfRebars()
        {
            return mBars.Count;
        }

        public override RebarGeometry GetSingleRebar(int index, bool withHooks)
        {
            return new RebarGeometry(new PolyLine(mBars[index].Select(WorkPlane.ToCurrent)), mDiameter);
        }

        internal override void Load(XElement element)
        {
            base.Load(element);
            mDiameter = Xml.D(element, "diameter");
            mBars = element.Elements("Bar").Select(b => Fields.Points(b, "points")).ToList();
        }
        #endregion
    }

    /// <summary>One bar's centre line and diameter.</summary>
    public class RebarGeometry
    {
        internal RebarGeometry(PolyLine shape, double diameter)
        {
            Shape = shape;
            Diameter = diameter;
        }

        #region Properties
        public PolyLine Shape { get; private set; }
        public double Diameter { get; private set; }
        #endregion
    }
}

namespace Tekla.Structures.Geometry3d
{
    /// <summary>A line through points (Point).</summary>
    public class PolyLine
    {
        public PolyLine(IEnumerable<Point> points)
        {
            Points = new ArrayList(points.ToArray());
        }

        #region Properties
        public ArrayList Points { get; private set; }
        #endregion
    }
}
