using Autodesk.Revit.DB;
using STUDIO.Core.Conditions;

namespace RenraNex.Revit.Interop.FromRevit
{
    /// <summary>An element condition that holds when the element passes a Revit element filter.</summary>
    public class FilterCondition : Condition<Element>
    {
        public FilterCondition(ElementFilter filter)
        {
            Filter = filter;
        }

        public ElementFilter Filter { get; }

        public override bool Check(Element value) => value != null && Filter.PassesFilter(value);

        public override string ToString() => $"Filter Condition ({Filter})";
    }

    /// <summary>Runs the inner converter only on elements that meet the condition; others give default.</summary>
    public class ConditionalConverter<T> : Converter<T>
    {
        public ConditionalConverter(IConverter<T> converter, ICondition<Element> condition) : base("Conditional Converter")
        {
            Converter = converter;
            Condition = condition;
        }

        public IConverter<T> Converter { get; }
        public ICondition<Element> Condition { get; }

        public override T Convert(Element value, ConversionContext context)
        {
            if (!Condition.Check(value))
            {
                context.Logger.Message($"Element {value?.Id} does not meet the condition of the {Converter}.");
                return default!;
            }

            return Converter.Convert(value, context);
        }
    }
}
