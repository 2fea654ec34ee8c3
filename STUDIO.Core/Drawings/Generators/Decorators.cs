// Generators that wrap other generators: style overlay, condition filter and composite.
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Style;

namespace STUDIO.Core.Drawings.Generators
{
    // Overlays a style on the inner generator's elements: the set values of Style win.
    public class StyleProvider<T> : IDrawingGenerator<T>
    {
        public StyleProvider(IDrawingGenerator<T> generator, ElementStyle style)
        {
            Generator = generator;
            Style = style;
        }

        public IDrawingGenerator<T> Generator { get; set; }

        public ElementStyle Style { get; set; }

        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view)
        {
            foreach (var element in Generator.Generate(item, view) ?? Enumerable.Empty<IDrawingElement>())
            {
                element.Style = (element.Style ?? new ElementStyle()).Overlay(Style);
                yield return element;
            }
        }
    }

    // Generates only for items that pass the condition.
    public class Conditional<T> : IDrawingGenerator<T>
    {
        private readonly ICondition _condition;

        public Conditional(IDrawingGenerator<T> generator, ICondition<T> condition) : this(generator, condition, true)
        {
        }

        // Untyped condition (ConditionalFactory): checked through ICondition.Check(object).
        internal Conditional(IDrawingGenerator<T> generator, ICondition condition, bool untyped)
        {
            Generator = generator;
            _condition = condition;
        }

        public IDrawingGenerator<T> Generator { get; }

        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view)
        {
            bool pass = _condition == null || (_condition is ICondition<T> typed ? typed.Check(item) : _condition.Check(item));
            return pass ? Generator.Generate(item, view) ?? Enumerable.Empty<IDrawingElement>() : Enumerable.Empty<IDrawingElement>();
        }
    }

    // Runs several generators on the same item, in order.
    public class Composite<T> : IDrawingGenerator<T>
    {
        public Composite(IEnumerable<IDrawingGenerator<T>> generators)
        {
            Generators = generators.ToList();
        }

        public List<IDrawingGenerator<T>> Generators { get; }

        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view) =>
            Generators.SelectMany(g => g.Generate(item, view) ?? Enumerable.Empty<IDrawingElement>()).ToList();
    }
}
