// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
using System.Drawing;

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, PointSet = 2, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20, Light = 0x100, Annotation = 0x200,
        InstanceDefinition = 0x800, InstanceReference = 0x1000, TextDot = 0x2000, Grip = 0x4000, Detail = 0x8000, Hatch = 0x10000,
        MorphControl = 0x20000, SubD = 0x40000, BrepLoop = 0x80000, BrepVertex = 0x100000, PolysrfFilter = 0x200000, EdgeFilter = 0x400000,
        PolyedgeFilter = 0x800000, MeshVertex = 0x01000000, MeshEdge = 0x02000000, MeshFace = 0x04000000, Cage = 0x08000000, Phantom = 0x10000000,
        ClipPlane = 0x20000000, Extrusion = 0x40000000, AnyObject = 0xFFFFFFFF,
    }
    public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1, ColorFromMaterial = 2, ColorFromParent = 3 }
    public enum ObjectPlotColorSource { PlotColorFromLayer = 0, PlotColorFromObject = 1, PlotColorFromDisplay = 2, PlotColorFromParent = 3 }
    public enum ObjectPlotWeightSource { PlotWeightFromLayer = 0, PlotWeightFromObject = 1, PlotWeightFromParent = 3 }
    public enum ObjectLinetypeSource { LinetypeFromLayer = 0, LinetypeFromObject = 1, LinetypeFromParent = 3 }
    public enum ObjectMode { Normal = 0, Hidden = 1, Locked = 2, InstanceDefinitionObject = 3 }
    public enum TextHorizontalAlignment { Left = 0, Center = 1, Right = 2, Auto = 3 }
    public enum TextVerticalAlignment { Top = 0, MiddleOfTop = 1, BottomOfTop = 2, Middle = 3, MiddleOfBottom = 4, Bottom = 5, BottomOfBoundary = 6 }
    public enum TextOrientation { InPlane = 0, InView = 1 }
    public enum HatchPatternFillType { Solid = 0, Lines = 1, Gradient = 2 }

    public class Font
    {
        public Font(string familyName) { FamilyName = familyName; QuartetName = familyName; }
        public string FamilyName { get; }
        public string QuartetName { get; }
        public string FaceName => FamilyName;
        public string EnglishFamilyName => FamilyName;
        public string Description => FamilyName;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public override string ToString() => FamilyName;
    }

    /// <summary>Base of the document's table entries (layers, styles, line types, hatch patterns).</summary>
    public abstract class ModelComponent
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Index { get; internal set; } = -1;
        public string Name { get; set; }
        public bool IsDeleted { get; internal set; }
        public bool HasName => !string.IsNullOrEmpty(Name);
    }

    public class DimensionStyle : ModelComponent
    {
        public enum Field
        {
            Unset = 0, Name = 1, Index = 2, ExtensionLineExtension = 3, ExtensionLineOffset = 4, Arrowsize = 5, LeaderArrowsize = 6, Centermark = 7,
            TextGap = 8, TextHeight = 9, DimTextLocation = 10, MaskFrameType = 11, LengthResolution = 12, AngleFormat = 13, AngleResolution = 14,
            Font = 15, LengthFactor = 16, Alternate = 17, TextHorizontalAlignment = 60, TextVerticalAlignment = 61, DrawForward = 62, TextOrientation = 63,
            DimensionScale = 64, DrawTextMask = 65, MaskColorSource = 66, MaskColor = 67, MaskBorder = 68, MaskOffset = 69,
        }
        public enum MaskType { BackgroundColor = 0, MaskColor = 1 }
        public enum MaskFrame { NoFrame = 0, RectFrame = 1, CapsuleFrame = 2 }
        readonly HashSet<Field> _overrides = new HashSet<Field>();
        public DimensionStyle() { }
        public double TextHeight { get; set; } = 1.0;
        public double TextGap { get; set; } = 0.25;
        public double ArrowLength { get; set; } = 1.0;
        public double DimensionScale { get; set; } = 1.0;
        public double ExtensionLineExtension { get; set; } = 0.5;
        public double ExtensionLineOffset { get; set; } = 0.5;
        public int LengthResolution { get; set; } = 2;
        public Font Font { get; set; } = new Font("Arial");
        public TextHorizontalAlignment TextHorizontalAlignment { get; set; }
        public TextVerticalAlignment TextVerticalAlignment { get; set; } = TextVerticalAlignment.Top;
        public TextOrientation TextOrientation { get; set; }
        public bool DrawForward { get; set; } = true;
        public bool DrawTextMask { get; set; }
        public MaskType MaskColorSource { get; set; }
        public Color MaskColor { get; set; } = Color.White;
        public MaskFrame MaskFrameType { get; set; }
        public double MaskOffset { get; set; }
        public Guid ParentId { get; set; }
        public bool IsChild => ParentId != Guid.Empty;
        public DimensionStyle Duplicate()
        {
            var d = (DimensionStyle)MemberwiseClone();
            d.Id = Guid.NewGuid(); d.Index = -1;
            return d;
        }
        public DimensionStyle Duplicate(string newName, Guid newId, Guid newParentId) { var d = Duplicate(); d.Name = newName; d.Id = newId; d.ParentId = newParentId; return d; }
        /// <summary>Scales the style's lengths (text height and gap, arrows, extension lines, mask offset).</summary>
        public void ScaleLengthValues(double scale)
        {
            TextHeight *= scale; TextGap *= scale; ArrowLength *= scale; ExtensionLineExtension *= scale; ExtensionLineOffset *= scale; MaskOffset *= scale;
        }
        public void SetFieldOverride(Field field) => _overrides.Add(field);
        public void ClearFieldOverride(Field field) => _overrides.Remove(field);
        public bool IsFieldOverriden(Field field) => _overrides.Contains(field);
        public void ClearAllFieldOverrides() => _overrides.Clear();
    }

    public class Layer : ModelComponent
    {
        public Layer() { }
        public static Layer GetDefaultLayerProperties() => new Layer { Name = "Default" };
        public Color Color { get; set; } = Color.Black;
        public Color PlotColor { get; set; } = Color.Black;
        public double PlotWeight { get; set; }
        public int LinetypeIndex { get; set; } = -1;
        public Guid ParentLayerId { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsLocked { get; set; }
        public bool IsExpanded { get; set; }
        internal Layer Parent;
        public string FullPath => Parent == null ? Name : Parent.FullPath + "::" + Name;
        public Layer Duplicate() => (Layer)MemberwiseClone();
        public override string ToString() => FullPath;
    }

    public class Linetype : ModelComponent
    {
        public Linetype() { }
        public double PatternLength { get; set; }
        public int SegmentCount => 1;
    }

    public class HatchPattern : ModelComponent
    {
        public HatchPattern() { }
        public HatchPatternFillType FillType { get; set; } = HatchPatternFillType.Lines;
        public string Description { get; set; }
        public static class Defaults
        {
            public static HatchPattern Solid => new HatchPattern { Name = "Solid", FillType = HatchPatternFillType.Solid };
            public static HatchPattern Hatch1 => new HatchPattern { Name = "Hatch1" };
        }
    }
}
