/*
 * Grasshopper wrapper for a non-generic IConverter plus an optional function that turns conversion
 * results into goo. ConvertToGoo runs the converter on an element with the given context and hands
 * the result to ToGoo. ToGoo uses the factory, or GH_ObjectWrapper when there is no factory or it
 * returns null. Create passes the factory on, so wrappers made through the base class keep the
 * same result wrapping.
 */
using System;
using Autodesk.Revit.DB;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Params.Base;
using RenraNex.Revit.Interop.FromRevit;

namespace RenraNex.Revit.GH.Params;

public class GH_Converter : GH_InterfaceGooBase<IConverter>
{
    private readonly Func<object, IGH_Goo>? _resultGooFactory;

    public override string TypeName => "Converter";
    public override string TypeDescription => "Element Converter";

    public GH_Converter() { }

    public GH_Converter(IConverter value, Func<object, IGH_Goo>? resultGooFactory = null)
    {
        Value = value;
        _resultGooFactory = resultGooFactory;
    }

    public IGH_Goo? ConvertToGoo(Element element, ConversionContext context)
        => ToGoo(Value.Convert(element, context));

    public IGH_Goo? ToGoo(object? result)
        => _resultGooFactory?.Invoke(result) ?? new GH_ObjectWrapper(result);

    public override bool CastFrom(object source)
    {
        if (source is null) return false;

        if (source is IConverter converter)
        {
            Value = converter;
            return true;
        }

        if (source is IGH_Goo goo)
        {
            // A goo is unwrapped to its script variable; if that is not a converter, the unwrapped
            // value goes on to the ExplicitValue step below.
            source = goo.ScriptVariable();
            if (source is IConverter unwrappedConverter)
            {
                Value = unwrappedConverter;
                return true;
            }
        }

        if (source is null) return false;

        // Any other value is wrapped in an ExplicitValue built for its runtime type through
        // reflection; the cast succeeds only if that instance implements IConverter.
        var explicitValue = Activator.CreateInstance(typeof(ExplicitValue<>).MakeGenericType(source.GetType()), source);
        if (explicitValue is not IConverter value) return false;

        Value = value;
        return true;
    }

    protected override GH_InterfaceGooBase<IConverter> Create(IConverter value) => new GH_Converter(value, _resultGooFactory);
}
