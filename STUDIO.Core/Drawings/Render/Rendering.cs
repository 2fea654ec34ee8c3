// Render pipeline: for each drawing element (in ZIndex order, higher later) the style resolver
// turns its ElementStyle into a ResolvedStyle, the adapter maps that to the target's native style,
// and the writer registered for each geometry's run-time type writes it into the target.
// Geometry with no registered writer is skipped.
using System.Drawing;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings.Style;

namespace STUDIO.Core.Drawings.Render
{
    public interface IElementWriter<TGeo, TTarget, TNative>
    {
        void Write(TGeo geometry, TNative nativeStyle, AttributeCollection attributes, TTarget target);
    }

    public interface IStyleAdapter<TTarget, TNative>
    {
        TNative Map(ResolvedStyle s, TTarget target, RenderContext<TTarget> ctx);
    }

    public interface IUnitsConverter
    {
        double ModelToScreenLength(double modelLength);

        double ScreenToModelLength(double screenLength);
    }

    // What a render target supports natively; targets describe themselves with it (no member is
    // needed by the core pipeline yet).
    public interface ICapabilities
    {
    }

    public interface IStyleResolver
    {
        // namedStyles (may be null) holds the styles a StyleRef can name.
        ResolvedStyle Resolve(ElementStyle style, IReadOnlyDictionary<string, ElementStyle> namedStyles);
    }

    public class RenderContext<TTarget>
    {
        public RenderContext(ViewSettings view, IReadOnlyDictionary<string, ElementStyle> namedStyles, ICapabilities capabilities, IUnitsConverter units)
        {
            View = view;
            NamedStyles = namedStyles;
            Capabilities = capabilities;
            Units = units;
        }

        public ViewSettings View { get; }

        public IReadOnlyDictionary<string, ElementStyle> NamedStyles { get; }

        public ICapabilities Capabilities { get; }

        public IUnitsConverter Units { get; }
    }

    // An element style after StyleRef and defaults are applied. Colours and widths stay null when
    // nothing sets them (the target then uses its own default).
    public class ResolvedStyle
    {
        public ResolvedStyle(ElementStyle style)
        {
            StrokePatternRef = style.StrokePatternRef;
            DimensionStyleRef = style.DimensionStyleRef;
            ZIndex = style.ZIndex ?? 0;
            Layer = style.Layer;
            StrokeColor = style.StrokeColor;
            StrokeWidth = style.StrokeWidth;
            FillColor = style.FillColor;
            HatchPattern = style.HatchPattern;
            HatchRotation = style.HatchRotation ?? 0;
            HatchScale = style.HatchScale ?? 1;
        }

        public string StrokePatternRef { get; }
        public string DimensionStyleRef { get; }
        public int ZIndex { get; }
        public string Layer { get; }
        public Color? StrokeColor { get; }
        public double? StrokeWidth { get; }
        public Color? FillColor { get; }
        public string HatchPattern { get; }
        public double HatchRotation { get; }
        public double HatchScale { get; }
    }

    // Applies the named style a StyleRef points to (following its own StyleRef chain) under the
    // element's own values.
    public class DefaultStyleResolver : IStyleResolver
    {
        public ResolvedStyle Resolve(ElementStyle style, IReadOnlyDictionary<string, ElementStyle> namedStyles)
        {
            var result = style ?? new ElementStyle();
            var seen = new HashSet<string>();
            var reference = result.StyleRef;
            while (reference != null && namedStyles != null && seen.Add(reference) && namedStyles.TryGetValue(reference, out var named))
            {
                result = named.Overlay(result);
                reference = named.StyleRef;
            }
            return new ResolvedStyle(result);
        }
    }

    public class Renderer<TTarget, TNative>
    {
        private readonly IStyleResolver _resolver;
        private readonly IStyleAdapter<TTarget, TNative> _adapter;
        private readonly RenderContext<TTarget> _context;
        private readonly Dictionary<Type, Action<object, TNative, AttributeCollection, TTarget>> _writers =
            new Dictionary<Type, Action<object, TNative, AttributeCollection, TTarget>>();

        public Renderer(IStyleResolver resolver, Func<RenderContext<TTarget>, IStyleAdapter<TTarget, TNative>> adapterFactory, RenderContext<TTarget> ctx)
        {
            _resolver = resolver;
            _context = ctx;
            _adapter = adapterFactory(ctx);
        }

        public void Register<TGeo>(IElementWriter<TGeo, TTarget, TNative> writer) =>
            _writers[typeof(TGeo)] = (geometry, native, attributes, target) => writer.Write((TGeo)geometry, native, attributes, target);

        public void Render(IEnumerable<IDrawingElement> elements, TTarget target)
        {
            var styled = elements.Where(e => e != null)
                .Select(e => (element: e, style: _resolver.Resolve(e.Style, _context.NamedStyles)))
                .OrderBy(s => s.style.ZIndex)
                .ToList();
            foreach (var (element, style) in styled)
            {
                var native = _adapter.Map(style, target, _context);
                foreach (var geometry in element.Geometry)
                {
                    var write = FindWriter(geometry.GetType());
                    write?.Invoke(geometry, native, element.Attributes, target);
                }
            }
        }

        // The writer for the type, else for its nearest base type, else for an interface it implements.
        private Action<object, TNative, AttributeCollection, TTarget> FindWriter(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (_writers.TryGetValue(t, out var writer))
                    return writer;
            }
            foreach (var i in type.GetInterfaces())
            {
                if (_writers.TryGetValue(i, out var writer))
                    return writer;
            }
            return null;
        }
    }
}
