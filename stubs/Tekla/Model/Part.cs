// Stand-in for the host's Open API (Tekla.Structures.Model): parts (beams, plates) and assemblies read from model.xml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    #region Parts

    /// <summary>
    /// A part: attributes name, class, finish, profile, material, the position (depth, plane,
    /// rotation and their offsets) and camber; its solid is its &lt;Face&gt; children, each with
    /// &lt;Loop&gt; children listing "x y z" vertices in global coordinates, separated by ';'
    /// (the first loop is the outline, anticlockwise seen from outside; further loops are holes).
    /// </summary>
    public abstract partial class Part : ModelObject
    {
        #region Fields

        private List<List<List<Point>>> mFaces;

        #endregion

        #region Properties

        public string Name { get; set; }
        public string Class { get; set; }
        public string Finish { get; set; }
        public Profile Profile { get; set; }
        public Material Material { get; set; }
        public Position Position { get; set; }
        public DeformingData DeformingData { get; set; }

        public enum CastUnitTypeEnum
        {
            CAST_UNIT_TYPE_PRECAST,
            CAST_UNIT_TYPE_POURED_IN_PLACE
        }

        #endregion

        #region Methods

        internal override void Load(XElement element)
        {
            base.Load(element);
            Name = Xml.S(element, "name", string.Empty);
            Class = Xml.S(element, "class", string.Empty);
            Finish = Xml.S(element, "finish", string.Empty);
            Profile = new Profile { ProfileString = Xml.S(element, "profile", string.Empty) };
            Material = new Material { MaterialString = Xml.S(element, "material", string.Empty) };
            Position = new Position
            {
                Depth = (Position.DepthEnum)Enum.Parse(typeof(Position.DepthEnum), Xml.S(element, "depth", "MIDDLE")),
                DepthOffset = Xml.D(element, "depthOffset"),
                Plane = (Position.PlaneEnum)Enum.Parse(typeof(Position.PlaneEnum), Xml.S(element, "plane", "MIDDLE")),
                PlaneOffset = Xml.D(element, "planeOffset"),
                Rotation = (Position.RotationEnum)Enum.Parse(typeof(Position.RotationEnum), Xml.S(element, "rotation", "FRONT")),
                RotationOffset = Xml.D(element, "rotationOffset")
            };
            DeformingData = new DeformingData { Cambering = Xml.D(element, "camber") };
            mFaces = element.Elements("Face").Select(face => face.Elements("Loop").Select(loop =>
                loop.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Xml.P).ToList()).ToList()).ToList();
        }

        /// <summary>
        /// The assembly that has this part as main part or secondary.
        /// </summary>
        public Assembly GetAssembly()
        {
            Assembly assembly = ModelStore.Objects.OfType<Assembly>().FirstOrDefault(a => a.PartIds.Contains(Identifier.ID));
            assembly?.Select();
            return assembly;
        }

        /// <summary>
        /// The part's solid in the current work plane.
        /// </summary>
        public Solid GetSolid()
        {
            return new Solid(mFaces.Select(face => face.Select(loop => loop.Select(WorkPlane.ToCurrent).ToList()).ToList()).ToList());
        }

        /// <summary>
        /// Every kind of solid is the part's faces as model.xml gives them.
        /// </summary>
        public Solid GetSolid(Solid.SolidCreationTypeEnum solidCreationType)
        {
            return GetSolid();
        }

        #endregion
    }

    /// <summary>
    /// A beam or column: attributes start and end ("x y z", global), startOffset and endOffset ("dx dy dz").
    /// </summary>
    public class Beam : Part
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public Offset StartPointOffset { get; set; }
        public Offset EndPointOffset { get; set; }

        internal override void Load(XElement element)
        {
            base.Load(element);
            StartPoint = WorkPlane.ToCurrent(Xml.P(Xml.S(element, "start", "0 0 0")));
            EndPoint = WorkPlane.ToCurrent(Xml.P(Xml.S(element, "end", "0 0 0")));
            StartPointOffset = new Offset(Xml.P(Xml.S(element, "startOffset", "0 0 0")));
            EndPointOffset = new Offset(Xml.P(Xml.S(element, "endOffset", "0 0 0")));
        }
    }

    public class ContourPlate : Part
    {
    }

    public class Profile
    {
        public string ProfileString { get; set; }
    }

    public class Material
    {
        public string MaterialString { get; set; }
    }

    public class Position
    {
        public enum DepthEnum
        {
            MIDDLE,
            FRONT,
            BEHIND
        }

        public enum PlaneEnum
        {
            MIDDLE,
            LEFT,
            RIGHT
        }

        public enum RotationEnum
        {
            FRONT,
            TOP,
            BACK,
            BELOW
        }

        public DepthEnum Depth { get; set; }
        public double DepthOffset { get; set; }
        public PlaneEnum Plane { get; set; }
        public double PlaneOffset { get; set; }
        public RotationEnum Rotation { get; set; }
        public double RotationOffset { get; set; }
    }

    public class DeformingData
    {
        public double Cambering { get; set; }
    }

    public class Offset
    {
        public double Dx { get; set; }
        public double Dy { get; set; }
        public double Dz { get; set; }

        internal Offset(Point values)
        {
            Dx = values.X;
            Dy = values.Y;
            Dz = values.Z;
        }
    }

    /// <summary>
    /// Points of a polygon, in the current work plane.
    /// </summary>
    public class Polygon
    {
        public ArrayList Points { get; set; } = new ArrayList();
    }

    #endregion

    #region Assemblies

    /// <summary>
    /// An assembly: attributes name, type (an AssemblyTypeEnum name), main (the main part's id),
    /// secondaries and subAssemblies (ids separated by spaces).
    /// </summary>
    public class Assembly : ModelObject
    {
        public enum AssemblyTypeEnum
        {
            STEEL_ASSEMBLY,
            PRECAST_ASSEMBLY,
            INPLACE_ASSEMBLY,
            TIMBER_ASSEMBLY,
            UNKNOWN_ASSEMBLY
        }

        public string Name { get; set; }

        /// <summary>
        /// The ids of the main part and the secondaries.
        /// </summary>
        internal List<int> PartIds
        {
            get { return Fields.Ids(Element, "main").Concat(Fields.Ids(Element, "secondaries")).ToList(); }
        }

        internal override void Load(XElement element)
        {
            base.Load(element);
            Name = Xml.S(element, "name", string.Empty);
        }

        public AssemblyTypeEnum GetAssemblyType()
        {
            return (AssemblyTypeEnum)Enum.Parse(typeof(AssemblyTypeEnum), Xml.S(Element, "type", "UNKNOWN_ASSEMBLY"));
        }

        public ModelObject GetMainPart()
        {
            return Objects("main").FirstOrDefault();
        }

        public ArrayList GetSecondaries()
        {
            return new ArrayList(Objects("secondaries"));
        }

        public ArrayList GetSubAssemblies()
        {
            return new ArrayList(Objects("subAssemblies"));
        }

        /// <summary>
        /// The objects of the listed ids, read in the current work plane.
        /// </summary>
        private List<ModelObject> Objects(string attr)
        {
            List<ModelObject> objects = Fields.Ids(Element, attr).Select(ModelStore.Find).Where(o => o != null).ToList();
            objects.ForEach(o => o.Select());
            return objects;
        }
    }

    #endregion
}
