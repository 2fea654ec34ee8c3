/*
 * Combines several Revit element converters into one that tries them in turn and returns the first
 * non-null result. Failures of individual converters are logged to the context's logger and
 * skipped. A warning is logged when none of them succeeds. CompositeConverterFactory builds a
 * CompositeConverter<T> at runtime from untyped converters and picks T from the converters
 * themselves.
 */
using Autodesk.Revit.DB;
using STUDIO.Core.Reflection;
using STUDIO.Core.Utility.ConversionService;
using STUDIO.Revit.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Revit.Interop.FromRevit
{
    public class CompositeConverter<T> : Converter<T>
    {
        public List<IConverter<T>> Converters { get; set; }

        public CompositeConverter(params IConverter<T>[] converters)
            : base("Composite Converter")
        {
            // OfType drops null entries from the array, and a null array throws.
            Converters = converters?.OfType<IConverter<T>>().ToList()
                         ?? throw new ArgumentNullException(nameof(converters));
        }

        public override T Convert(Element value, ConversionContext context)
        {
            // Order matters here: the first converter that returns non-null wins, and the
            // converters after it are not called.
            foreach (var converter in Converters)
            {
                try
                {
                    var result = converter.Convert(value, context);
                    if (result != null) return result;
                }
                catch (Exception ex)
                {
                    context.Logger.Error(ex.Message);
                }
            }

            context.Logger.Warning(
                $"No configured converter in the {Name} can convert the element with ID {value.Id}.");

            return default!;
        }
    }

    public static class CompositeConverterFactory
    {
        private static readonly Type OpenType = typeof(IConverter<>);

        public static IConverter Create(IEnumerable<IConverter> converters)
        {
            // A null sequence becomes an empty list, so null input and empty input both end in the
            // ArgumentException below.
            var list = (converters?.ToList()) ?? [];
            if (list.Count == 0)
                throw new ArgumentException("Provide at least one converter.", nameof(converters));

            var inputType = GenericFactory.FindMostDerivedInputType(list.Cast<object>(), OpenType);
            var typedConverters = GenericFactory.GetAssignableList(list.Cast<object>(), OpenType, inputType);
            // The constructor signature passed to NewClosed is List<IConverter<inputType>>, with
            // inputType as the generic argument of CompositeConverter.
            var listType = typeof(List<>).MakeGenericType(OpenType.MakeGenericType(inputType));

            return (IConverter)GenericFactory.NewClosed(
                typeof(CompositeConverter<>),
                new[] { inputType },
                new[] { listType },
                new object[] { typedConverters });
        }
    }
}
