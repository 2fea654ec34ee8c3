/*
 * Carries optional style values for a drawing element and turns them into Rhino objects from the
 * active document. It looks up linetypes, dimension styles and hatch patterns by name, and builds
 * an ObjectAttributes for a given render role. Each lookup falls back to a document default when
 * the name is empty or not found. The lookup and conversion methods read RhinoDoc.ActiveDoc, so
 * they need an open document.
 */
using System.Drawing;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace STUDIO.RhinoCommon.Drawings
{
    public class RhinoDrawingAttributes
    {
        /// <summary>
        /// Null means unset. Each consumer picks its own fallback: the current layer, black, the
        /// continuous linetype, the first table entry, or display order 0.
        /// </summary>
        public string? LayerPath { get; set; }
        public Color? StrokeColor { get; set; }
        public Color? FillColor { get; set; }
        public string? Linetype { get; set; }
        public double? PlotWeight { get; set; }
        public string? DimensionStyle { get; set; }
        public string? HatchPattern { get; set; }
        public double? HatchRotation { get; set; }
        public double? HatchScale { get; set; }
        public int? DisplayOrder { get; set; }
        public double? TextHeight { get; set; }
        public RhinoDrawingAttributes() { }

        /// <summary>
        /// Copies each field in turn. Colors and numbers are value types and strings are immutable,
        /// so changing the copy does not affect this instance.
        /// </summary>
        public RhinoDrawingAttributes Duplicate()
        {
            return new RhinoDrawingAttributes
            {
                LayerPath = LayerPath,
                StrokeColor = StrokeColor,
                FillColor = FillColor,
                Linetype = Linetype,
                PlotWeight = PlotWeight,
                DimensionStyle = DimensionStyle,
                HatchPattern = HatchPattern,
                HatchRotation = HatchRotation,
                HatchScale = HatchScale,
                DisplayOrder = DisplayOrder,
                TextHeight = TextHeight
            };
        }


        public Linetype GetLineType()
        {
            LinetypeTable linetypes = RhinoDoc.ActiveDoc.Linetypes;
            // Loads the default linetypes before the lookup, so a standard linetype name can
            // resolve even if the document has not used it yet.
            linetypes.LoadDefaultLinetypes();

            if (!string.IsNullOrEmpty(Linetype))
            {
                Linetype? linetype = linetypes.FindName(Linetype);
                if (linetype is not null) { return linetype; }
            }

            // The fallback order is the continuous linetype, then the first entry in the table.
            return linetypes.FindName(linetypes.ContinuousLinetypeName) ?? linetypes.First();
        }

        public DimensionStyle GetDimensionStyle()
        {
            if (!string.IsNullOrEmpty(DimensionStyle))
            {
                DimensionStyle? dimStyle = RhinoDoc.ActiveDoc.DimStyles.FindName(DimensionStyle);
                if (dimStyle is not null) { return dimStyle; }
            }
            // An empty or unknown name falls back to the first dimension style in the table.
            return RhinoDoc.ActiveDoc.DimStyles.First();
        }

        public HatchPattern GetHatchPattern()
        {
            HatchPatternTable hatchPatterns = RhinoDoc.ActiveDoc.HatchPatterns;

            if (!string.IsNullOrEmpty(HatchPattern))
            {
                HatchPattern? hatchPattern = hatchPatterns.FindName(HatchPattern);
                if (hatchPattern is not null) { return hatchPattern; }
            }

            HatchPattern? first = hatchPatterns.FirstOrDefault();
            if (first is not null) { return first; }
            // When the document has no hatch patterns, a solid pattern is created and added so the
            // method still has a pattern to return.
            HatchPattern? basic = new HatchPattern
            {
                Name = "Solid",
                FillType = Rhino.DocObjects.HatchPatternFillType.Solid
            };
            hatchPatterns.Add(basic);

            // Returns the document's pattern found by name after the add, or the local instance if
            // that lookup fails.
            return hatchPatterns.FindName(basic.Name) ?? basic;

        }

        public ObjectAttributes ToObjectAttributes(RenderRole role)
        {
            var doc = RhinoDoc.ActiveDoc;
            var att = new ObjectAttributes();

            if (!string.IsNullOrEmpty(LayerPath))
            {
                // FindByFullPath returns the given -1 when the path is missing, and the current
                // layer is used in that case.
                int index = doc.Layers.FindByFullPath(LayerPath, -1);
                att.LayerIndex = index != -1 ? index : doc.Layers.CurrentLayerIndex;
            }
            else
            {
                att.LayerIndex = doc.Layers.CurrentLayerIndex;
            }

            // The role decides which color wins: FillColor then StrokeColor for Fill, and the
            // reverse otherwise. For example, role Fill with FillColor null and StrokeColor red
            // gives red, and with both null the result is black.
            Color color = role == RenderRole.Fill
                ? (FillColor ?? StrokeColor ?? Color.Black)
                : (StrokeColor ?? FillColor ?? Color.Black);

            att.ObjectColor = color;
            att.PlotColor = color;
            // Both sources are set to come from the object, so the chosen color is used on screen
            // and in print instead of the layer's color.
            att.ColorSource = ObjectColorSource.ColorFromObject;
            att.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;

            att.DisplayOrder = DisplayOrder ?? 0;

            // Linetype: only set when it actually resolves to an existing linetype.
            doc.Linetypes.LoadDefaultLinetypes();
            if (!string.IsNullOrEmpty(Linetype))
            {
                // An unknown name leaves the linetype index and source at their defaults.
                int index = doc.Linetypes.Find(Linetype);
                if (index != -1)
                {
                    att.LinetypeIndex = index;
                    att.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
                }
            }

            // PlotWeight: only override when a value was provided.
            if (PlotWeight.HasValue)
            {
                double weight = PlotWeight.Value;
                att.PlotWeight = weight;
                att.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            }

            // Only layer, colors, display order, linetype and plot weight are written here.
            return att;
        }




    }
}
