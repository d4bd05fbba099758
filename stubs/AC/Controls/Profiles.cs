// Stand-in for the review viewer's document library: cross-section profiles with their dimensions.
namespace AC.Applications.StruWalker.Controls.Profiles
{
    /// <summary>
    /// A named cross-section; the subclasses hold the dimensions of each shape (mm).
    /// </summary>
    public abstract class Profile
    {
        public enum ShapeEnum
        {
            IShape,
            UShape,
            TShape,
            LShape,
            RHSShape,
            CHSShape
        }

        protected Profile(string name, ShapeEnum shape)
        {
            Name = name;
            Shape = shape;
        }

        public string Name { get; private set; }

        public ShapeEnum Shape { get; private set; }
    }

    public class IProfile : Profile
    {
        public IProfile(string name) : base(name, ShapeEnum.IShape) { }

        public double Width { get; set; }
        public double Depth { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double FilletRadius { get; set; }
        public double FlangeEdgeRadius { get; set; }
        public double FlangeSlope { get; set; }
    }

    public class UProfile : Profile
    {
        public UProfile(string name) : base(name, ShapeEnum.UShape) { }

        public double FlangeWidth { get; set; }
        public double Depth { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double FilletRadius { get; set; }
        public double EdgeRadius { get; set; }
        public double FlangeSlope { get; set; }
    }

    public class TProfile : Profile
    {
        public TProfile(string name) : base(name, ShapeEnum.TShape) { }

        public double Depth { get; set; }
        public double FlangeWidth { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double FilletRadius { get; set; }
        public double FlangeEdgeRadius { get; set; }
        public double FlangeSlope { get; set; }
    }

    public class LProfile : Profile
    {
        public LProfile(string name) : base(name, ShapeEnum.LShape) { }

        public double Depth { get; set; }
        public double Width { get; set; }
        public double Thickness { get; set; }
        public double FilletRadius { get; set; }
        public double EdgeRadius { get; set; }
    }

    public class RHSProfile : Profile
    {
        public RHSProfile(string name) : base(name, ShapeEnum.RHSShape) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double Thickness { get; set; }
        public double OuterFilletRadius { get; set; }
        public double InnerFilletRadius { get; set; }
    }

    public class CHSProfile : Profile
    {
        public CHSProfile(string name) : base(name, ShapeEnum.CHSShape) { }

        public double OuterRadius { get; set; }
        public double Thickness { get; set; }
    }
}
