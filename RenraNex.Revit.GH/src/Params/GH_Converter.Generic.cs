/*
 * Typed Grasshopper wrapper for a converter producing T, carrying an optional function that wraps
 * results of type T as goo. CastFrom turns a plain T, or a goo whose script variable is a T, into
 * a converter by wrapping it in ExplicitValue<T>. Anything else is left to the base class. Create
 * and CreateNonGeneric pass the factory on, so derived wrappers keep the same result wrapping.
 */
using System;
using Autodesk.Revit.DB;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Params.Base;
using RenraNex.Revit.Interop.FromRevit;

namespace RenraNex.Revit.GH.Params;

public sealed class GH_Converter<T> : GH_GenericInterfaceGooBaseIn<IConverter, T, IConverter<T>>
{
    public override string TypeName => "Converter<" + typeof(T).Name + ">";
    public override string TypeDescription => "Converter to " + typeof(T).Name;

    public GH_Converter() { }

    public GH_Converter(IConverter<T> value, Func<T, IGH_Goo>? resultGooFactory = null)
    {
        Value = value;
        ResultGooFactory = resultGooFactory;
    }

    private Func<T, IGH_Goo>? ResultGooFactory { get; }

    public override bool CastFrom(object? source)
    {
        if (source is T v)
        {
            Value = new ExplicitValue<T>(v);
            return true;
        }

        if (source is IGH_Goo goo && goo.ScriptVariable() is T unwrappedValue)
        {
            Value = new ExplicitValue<T>(unwrappedValue);
            return true;
        }

        return base.CastFrom(source);
    }

    protected override GH_GenericInterfaceGooBaseIn<IConverter, T, IConverter<T>> Create(IConverter<T> value) => new GH_Converter<T>(value, ResultGooFactory);

    /// <summary>
    /// The non-generic wrapper needs an object-typed factory. A result of type T goes through
    /// ResultGooFactory when one is set; a result of any other type, or a missing factory, gives
    /// GH_ObjectWrapper.
    /// </summary>
    protected override GH_InterfaceGooBase<IConverter> CreateNonGeneric(IConverter value) => new GH_Converter(value, result => result is T t
        ? ResultGooFactory != null ? ResultGooFactory(t) : new GH_ObjectWrapper(result)
        : new GH_ObjectWrapper(result));
}
