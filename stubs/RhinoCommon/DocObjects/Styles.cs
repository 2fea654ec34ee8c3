// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
using System.Drawing;

namespace Rhino.DocObjects
{
    /// <summary>
    /// The listed flags keep RhinoCommon's bit values but cover only some of its object types, so a
    /// combined filter can only name these.
    /// </summary>
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20, Annotation = 0x200,
        Detail = 0x8000, Hatch = 0x10000,
        
        MeshEdge = 0x02000000, 
        AnyObject = 0xFFFFFFFF,
    }
    public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1 }
    public enum ObjectPlotColorSource { PlotColorFromLayer = 0, PlotColorFromObject = 1 }
    public enum ObjectPlotWeightSource { PlotWeightFromLayer = 0, PlotWeightFromObject = 1 }
    public enum ObjectLinetypeSource { LinetypeFromLayer = 0, LinetypeFromObject = 1 }
    public enum ObjectMode { Normal = 0, Hidden = 1, Locked = 2 }
    public enum ActiveSpace { None = 0, ModelSpace = 1, PageSpace = 2 }
    public enum TextHorizontalAlignment { Left = 0, Center = 1, Right = 2 }
    public enum TextVerticalAlignment { Top = 0, Middle = 3, Bottom = 5 }
    public enum TextOrientation { InPlane = 0 }
    public enum HatchPatternFillType { Solid = 0, Lines = 1 }

    public class Font
    {
        public Font(string familyName) { FamilyName = familyName; QuartetName = familyName; }
        public string FamilyName { get; }
        public string QuartetName { get; }
        public string FaceName => FamilyName;
        public override string ToString() => FamilyName;
    }

    /// <summary>Base of the document's table entries (layers, styles, line types, hatch patterns).</summary>
    public abstract class ModelComponent
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Index { get; internal set; } = -1;
        public string Name { get; set; }
        public bool IsDeleted { get; internal set; }
    }

    public class DimensionStyle : ModelComponent
    {
        public enum Field
        {
            Unset = 0, 
            
            TextHorizontalAlignment = 60, 
            
        }
        public enum MaskType { BackgroundColor = 0, MaskColor = 1 }
        public enum MaskFrame { NoFrame = 0, CapsuleFrame = 2 }
        readonly HashSet<Field> _overrides = new HashSet<Field>();
        public DimensionStyle() { }
        public double TextHeight { get; set; } = 1.0;
        public double TextGap { get; set; } = 0.25;
        public double ArrowLength { get; set; } = 1.0;
        public double DimensionScale { get; set; } = 1.0;
        public double ExtensionLineExtension { get; set; } = 0.5;
        public double ExtensionLineOffset { get; set; } = 0.5;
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
        public DimensionStyle Duplicate()
        {
            var d = (DimensionStyle)MemberwiseClone();
            d.Id = Guid.NewGuid(); d.Index = -1;
            return d;
        }
        /// <summary>Scales the style's lengths (text height and gap, arrows, extension lines, mask offset).</summary>
        public void ScaleLengthValues(double scale)
        {
            TextHeight *= scale; TextGap *= scale; ArrowLength *= scale; ExtensionLineExtension *= scale; ExtensionLineOffset *= scale; MaskOffset *= scale;
        }
        /// <summary>
        /// This only records the field in a set that nothing reads; in RhinoCommon an override
        /// makes that field differ from the parent style, and here no property changes.
        /// </summary>
        public void SetFieldOverride(Field field) => _overrides.Add(field);
    }

    public class Layer : ModelComponent
    {
        public Layer() { }
        public Color Color { get; set; } = Color.Black;
        public Color PlotColor { get; set; } = Color.Black;
        public double PlotWeight { get; set; }
        public int LinetypeIndex { get; set; } = -1;
        public Guid ParentLayerId { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsLocked { get; set; }
        internal Layer Parent;
        public string FullPath => Parent == null ? Name : Parent.FullPath + "::" + Name;
        public Layer Duplicate() => (Layer)MemberwiseClone();
        public override string ToString() => FullPath;
    }

    public class Linetype : ModelComponent
    {
        public Linetype() { }
        public double PatternLength { get; set; }
    }

    public class HatchPattern : ModelComponent
    {
        public HatchPattern() { }
        public HatchPatternFillType FillType { get; set; } = HatchPatternFillType.Lines;
        public static class Defaults
        {
            public static HatchPattern Solid => new HatchPattern { Name = "Solid", FillType = HatchPatternFillType.Solid };
            public static HatchPattern Hatch1 => new HatchPattern { Name = "Hatch1" };
        }
    }
}
