// Factories for untyped callers (Grasshopper holds generators as IDrawingGenerator/IPointGenerator):
// each finds the subject type T behind the given generators and builds the typed generator.
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings.Generators
{
    /// <summary>
    /// Reflection helpers that the factories below use to build typed generators from untyped ones.
    /// </summary>
    internal static class TypedFactory
    {
        /// <summary>
        /// Closes the open generic type on the subject type and calls the constructor that matches
        /// args. NonPublic lets it reach internal constructors such as Conditional's three-argument
        /// one.
        /// </summary>
        public static TResult Build<TResult>(Type open, Type subject, params object[] args) =>
            (TResult)Activator.CreateInstance(open.MakeGenericType(subject),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, args, null);

        // Typed list (List<IXxx<T>>) of the untyped generators, for a constructor argument.
        public static object TypedList(Type open, Type subject, IEnumerable<object> items)
        {
            // Creates a real List<IXxx<T>> so it matches the typed constructor parameter.
            // IList.Add throws ArgumentException for any item that does not implement the closed
            // interface.
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(open.MakeGenericType(subject)));
            foreach (var item in items)
                list.Add(item);
            return list;
        }
    }

    public static class StyleProviderFactory
    {
        public static IDrawingGenerator Create(IDrawingGenerator generator, ElementStyle style)
        {
            // When a generator implements several IDrawingGenerator<T>, the first subject type
            // found is used.
            var subject = DrawingGenerators.GetSubjectType(generator, typeof(IDrawingGenerator<>));
            return TypedFactory.Build<IDrawingGenerator>(typeof(StyleProvider<>), subject, generator, style);
        }
    }

    public static class ConditionalFactory
    {
        public static IDrawingGenerator Create(IDrawingGenerator generator, ICondition condition)
        {
            var subject = DrawingGenerators.GetSubjectType(generator, typeof(IDrawingGenerator<>));
            // The trailing true selects Conditional's internal constructor that takes an untyped
            // ICondition, so any condition can be passed on.
            return TypedFactory.Build<IDrawingGenerator>(typeof(Conditional<>), subject, generator, condition, true);
        }
    }

    public static class CompositeFactory
    {
        public static IDrawingGenerator Create(IEnumerable<IDrawingGenerator> generators)
        {
            // Null generators are dropped before matching; if none are left, GetCommonSubjectType
            // throws.
            var list = generators.Where(g => g != null).ToList<object>();
            // Example: with a generator of Base and one of Derived, contravariance makes the Base
            // generator an IDrawingGenerator<Derived> too. Only Derived fits both generators, so
            // Derived is chosen.
            var subject = DrawingGenerators.GetCommonSubjectType(list, typeof(IDrawingGenerator<>));
            return TypedFactory.Build<IDrawingGenerator>(typeof(Composite<>), subject,
                TypedFactory.TypedList(typeof(IDrawingGenerator<>), subject, list));
        }
    }

    public static class CallOutFactory
    {
        public static IDrawingGenerator Create(IEnumerable<IPointGenerator> pointGenerators, double radius)
        {
            var list = pointGenerators.Where(g => g != null).ToList<object>();
            // The point generators must share a subject type, or GetCommonSubjectType throws.
            var subject = DrawingGenerators.GetCommonSubjectType(list, typeof(IPointGenerator<>));
            return TypedFactory.Build<IDrawingGenerator>(typeof(CallOutGenerator<>), subject,
                TypedFactory.TypedList(typeof(IPointGenerator<>), subject, list), radius);
        }
    }

    public static class LabelFactory
    {
        public static IDrawingGenerator Create(IEnumerable<IPointGenerator> pointGenerators, string text, TextStyle textStyle)
        {
            var list = pointGenerators.Where(g => g != null).ToList<object>();
            var subject = DrawingGenerators.GetCommonSubjectType(list, typeof(IPointGenerator<>));
            return TypedFactory.Build<IDrawingGenerator>(typeof(LabelGenerator<>), subject,
                TypedFactory.TypedList(typeof(IPointGenerator<>), subject, list), text, textStyle);
        }
    }

    public static class LeaderFactory
    {
        public static IDrawingGenerator Create(IEnumerable<IPointGenerator> pointGenerators, string text, Vector2d offsetDirection,
            double offset, double textHeight, HorizontalJustification horizontal, VerticalJustification vertical,
            double startExtension, double endExtension)
        {
            var list = pointGenerators.Where(g => g != null).ToList<object>();
            var subject = DrawingGenerators.GetCommonSubjectType(list, typeof(IPointGenerator<>));
            // Built as ILeaderSettings so the remaining settings can be set without knowing T. The
            // cast back on return holds because LeaderGenerator<T> also implements
            // IDrawingGenerator<T>.
            var generator = TypedFactory.Build<ILeaderSettings>(typeof(LeaderGenerator<>), subject,
                TypedFactory.TypedList(typeof(IPointGenerator<>), subject, list), text);
            generator.OffsetDirection = offsetDirection;
            generator.Offset = offset;
            // A new TextStyle from the given height and justifications replaces the generator's
            // default style.
            generator.TextStyle = new TextStyle { Height = textHeight, HJustification = horizontal, VJustification = vertical };
            generator.StartExtension = startExtension;
            generator.EndExtension = endExtension;
            return (IDrawingGenerator)generator;
        }
    }

    public static class MultiviewFactory
    {
        // Each list is a view's generators; all must share one subject type. Empty views are left out.
        public static IDrawingGenerator Create(IEnumerable<IDrawingGenerator> front, IEnumerable<IDrawingGenerator> left,
            IEnumerable<IDrawingGenerator> right, IEnumerable<IDrawingGenerator> top, IEnumerable<IDrawingGenerator> bottom,
            double spacing)
        {
            // The order front, left, right, top, bottom matches Multiview's constructor
            // parameters. Null lists become empty and null generators are dropped.
            var views = new[] { front, left, right, top, bottom }
                .Select(v => (v ?? Enumerable.Empty<IDrawingGenerator>()).Where(g => g != null).ToList<object>())
                .ToList();
            // One subject type is found across all views together, so every generator in every
            // view must accept it. If all views are empty, this throws.
            var subject = DrawingGenerators.GetCommonSubjectType(views.SelectMany(v => v), typeof(IDrawingGenerator<>));
            var args = views.Select(v => TypedFactory.TypedList(typeof(IDrawingGenerator<>), subject, v)).Cast<object>().ToList();
            // Spacing is appended last to match the constructor's final parameter.
            args.Add(spacing);
            return TypedFactory.Build<IDrawingGenerator>(typeof(Multiview<>), subject, args.ToArray());
        }
    }
}
