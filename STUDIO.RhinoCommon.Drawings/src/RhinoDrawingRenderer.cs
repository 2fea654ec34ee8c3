/*
 * Converts a core Drawing into a RhinoDrawing by running its elements through one static renderer.
 * That renderer has a default style resolver, an adapter that maps styles to
 * RhinoDrawingAttributes, and the element writers registered on it. Render calls EnsureRenderer
 * first, which builds the renderer and its context from the drawing's view settings. Later
 * drawings whose settings are equal reuse the same renderer.
 */
using Rhino;
using Rhino.DocObjects;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Render;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.Drawings.Writers;

namespace STUDIO.RhinoCommon.Drawings
{
    /// <summary>
    /// Holds a single shared renderer built on first use; it is rebuilt when a drawing's view
    /// settings differ from those the context was built with.
    /// </summary>
    public class RhinoDrawingRenderer
    {
        static Renderer<RhinoDrawing, RhinoDrawingAttributes> _renderer;
        /// <summary>
        /// These settings are compared with object.Equals, so two null view settings count as equal
        /// and the renderer is reused.
        /// </summary>
        static object _rendererViewSettings;

        static void EnsureRenderer(Drawing drawing)
        {
            if (_renderer is not null && Equals(_rendererViewSettings, drawing.ViewSettings))
            {
                return;
            }
            // Stored before the build, so the next call compares against the settings this
            // renderer was built with.
            _rendererViewSettings = drawing.ViewSettings;

            var resolver = new DefaultStyleResolver();
            // The context takes the drawing's view settings, null as its second argument and
            // identity unit conversion.
            var ctx = new RenderContext<RhinoDrawing>(drawing.ViewSettings, null,  new RhinoCapabilities(), new RhinoUnits());

            _renderer = new Renderer<RhinoDrawing, RhinoDrawingAttributes>(
                resolver,
                (ctx) => new RhinoStyleAdapter(),
                ctx
            );

            _renderer.Register(new Line2dWriter());
            _renderer.Register(new Rectangle2dWriter());
            _renderer.Register(new Text2dWriter());
            _renderer.Register(new Polyline2dWriter());
            _renderer.Register(new Circle2dWriter());
            _renderer.Register(new Arc2dWriter());
            _renderer.Register(new PolyCurve2dWriter());
            _renderer.Register(new LinearDimension2dWriter());
            _renderer.Register(new Leader2dWriter());
            _renderer.Register(new PSubWriter());


        }

        public static RhinoDrawing Render(Drawing drawing)
        {

            EnsureRenderer(drawing);

            // Each call renders into a new RhinoDrawing, so results from separate calls do not
            // share an element list.
            RhinoDrawing result = new RhinoDrawing();
            _renderer.Render(drawing.Elements, result);


            return result;
        }

    }

    public sealed class RhinoStyleAdapter : IStyleAdapter<RhinoDrawing, RhinoDrawingAttributes>
    {
        /// <summary>
        /// Copies the resolved style field by field. The stroke pattern becomes the linetype name,
        /// the z-index becomes the display order and the stroke width becomes the plot weight.
        /// TextHeight stays unset.
        /// </summary>
        public RhinoDrawingAttributes Map(ResolvedStyle s, RhinoDrawing target, RenderContext<RhinoDrawing> ctx)
        {
            return new RhinoDrawingAttributes
            {
                Linetype = s.StrokePatternRef,
                DimensionStyle = s.DimensionStyleRef,
                DisplayOrder = s.ZIndex,
                LayerPath = s.Layer,
                StrokeColor = s.StrokeColor,
                PlotWeight = s.StrokeWidth,
                FillColor = s.FillColor,
                HatchPattern = s.HatchPattern,
                HatchRotation = s.HatchRotation,
                HatchScale = s.HatchScale,
            };
        }
    }

    internal sealed class RhinoUnits : IUnitsConverter
    {
        /// <summary>
        /// Lengths pass through unchanged in both directions, so 2.5 model units map to 2.5 screen
        /// units.
        /// </summary>
        public double ModelToScreenLength(double modelLength) => modelLength;
        public double ScreenToModelLength(double screenLength) => screenLength;

    }

}
