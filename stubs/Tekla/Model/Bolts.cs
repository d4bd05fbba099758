// Stand-in for the host's Open API (Tekla.Structures.Model): bolt groups read from model.xml.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// A group of bolts through the parts it connects (Z of its system along the bolts). model.xml
    /// holds its positions in global coordinates; they come out in the current work plane.
    /// </summary>
    public abstract class BoltGroup : ModelObject
    {
        #region Enums
        public enum BoltTypeEnum
        {
            BOLT_TYPE_SITE,
            BOLT_TYPE_WORKSHOP
        }

        public enum BoltHoleTypeEnum
        {
            HOLE_TYPE_OVERSIZED,
            HOLE_TYPE_SLOTTED
        }

        public enum BoltRotateSlotsEnum
        {
            ROTATE_SLOTS_ODD,
            ROTATE_SLOTS_EVEN,
            ROTATE_SLOTS_PARALLEL
        }
        #endregion

        #region Fields
        private int mPartToBeBolted;
        private int mPartToBoltTo;
        private int[] mOtherParts;
        #endregion

        #region Properties
        public bool Bolt { get; set; } = true;
        public double BoltSize { get; set; }
        public double Tolerance { get; set; }
        public double CutLength { get; set; }
        public string BoltStandard { get; set; }
        public BoltTypeEnum BoltType { get; set; }
        public BoltHoleTypeEnum HoleType { get; set; }
        public BoltRotateSlotsEnum RotateSlots { get; set; }
        public double SlottedHoleX { get; set; }
        public double SlottedHoleY { get; set; }
        public bool Washer1 { get; set; }
        public bool Washer2 { get; set; }
        public bool Washer3 { get; set; }
        public bool Nut1 { get; set; }
        public bool Nut2 { get; set; }
        public bool Hole1 { get; set; }
        public bool Hole2 { get; set; }
        public bool Hole3 { get; set; }
        public bool Hole4 { get; set; }
        public bool Hole5 { get; set; }

        /// <summary>The bolt positions (Point) in the current work plane, as of the last Select().</summary>
        public ArrayList BoltPositions { get; private set; }

        public Part PartToBeBolted
        {
            get { return ModelStore.Find(mPartToBeBolted) as Part; }
        }

        public Part PartToBoltTo
        {
            get { return ModelStore.Find(mPartToBoltTo) as Part; }
        }

        public ArrayList OtherPartsToBolt
        {
            get { return new ArrayList(mOtherParts.Select(ModelStore.Find).ToArray()); }
        }
        #endregion

        #region Methods
        public ArrayList GetOtherPartsToBolt()
        {
            return OtherPartsToBolt;
        }

        /// <summary>True when the group bolts the part with that id.</summary>
        internal bool Bolts(int partId)
        {
            return mPartToBeBolted == partId || mPartToBoltTo == partId || mOtherParts.Contains(partId);
        }

        internal override void Load(XElement element)
        {
            base.Load(element);
            Fields.Read(this, element);
            mPartToBeBolted = Xml.I(element, "partToBeBolted");
            mPartToBoltTo = Xml.I(element, "partToBoltTo");
            mOtherParts = Fields.Ids(element, "otherParts");
            BoltPositions = new ArrayList(Fields.Points(element, "positions").Select(WorkPlane.ToCurrent).ToArray());
        }
        #endregion
    }

    /// <summary>Bolts at the positions listed in model.xml.</summary>
    public class BoltXYList : BoltGroup
    {
    }

    /// <summary>Readers of model.xml shared by bolts, welds, reinforcement and tasks.</summary>
    internal static class Fields
    {
        /// <summary>Sets the object's public settable properties from the attributes of the same name.</summary>
        internal static void Read(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                var property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (property != null && property.CanWrite)
                {
                    Type type = property.PropertyType;
                    property.SetValue(target, type.IsEnum ? Enum.Parse(type, attribute.Value)
                        : Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>Ids separated by spaces, e.g. otherParts="4 5".</summary>
        internal static int[] Ids(XElement element, string name)
        {
            return Xml.S(element, name, "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        /// <summary>Global points separated by semicolons, e.g. positions="0 0 0; 100 0 0".</summary>
        internal static Point[] Points(XElement element, string name)
        {
            return Xml.S(element, name, "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Xml.P).ToArray();
        }
    }
}
