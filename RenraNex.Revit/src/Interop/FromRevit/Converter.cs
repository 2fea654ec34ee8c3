using Autodesk.Revit.DB;
using RenraNex.Revit.Logging;

namespace RenraNex.Revit.Interop.FromRevit
{
    /// <summary>Turns a Revit element into a value; returns null (or default) when it cannot.</summary>
    public interface IConverter
    {
        object Convert(Element value, ConversionContext context);
    }

    /// <summary>A converter to T. Covariant, so a converter to a derived type serves as one to its base.</summary>
    public interface IConverter<out T> : IConverter
    {
        new T Convert(Element value, ConversionContext context);
    }

    /// <summary>Base of the named converters.</summary>
    public abstract class Converter<T> : IConverter<T>
    {
        protected Converter(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public abstract T Convert(Element value, ConversionContext context);

        object IConverter.Convert(Element value, ConversionContext context) => Convert(value, context);

        public override string ToString() => Name;
    }

    /// <summary>The document being read and the log of one conversion run.</summary>
    public class ConversionContext
    {
        /// <summary>A null logger gives a new, empty one.</summary>
        public ConversionContext(Document document, ListLogger logger)
        {
            Document = document;
            Logger = logger ?? new ListLogger();
        }

        public Document Document { get; }
        public ListLogger Logger { get; }
    }

    /// <summary>A constant: gives the same value for every element.</summary>
    public class ExplicitValue<T> : Converter<T>
    {
        public ExplicitValue(T value) : base("Explicit Value")
        {
            Value = value;
        }

        public T Value { get; }

        public override T Convert(Element value, ConversionContext context) => Value;

        public override string ToString() => $"{Name} ({Value})";
    }
}
