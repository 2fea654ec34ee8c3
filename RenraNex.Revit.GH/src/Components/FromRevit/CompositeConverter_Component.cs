/*
 * Builds one converter from the list wired into the Converters input and decides how its results
 * become Grasshopper data. CreateConverter reads the list, stores the result-wrapping function of
 * the first item in a field, and passes every item's value to CompositeConverterFactory.
 * CreateResultGoo then uses that stored function, so it relies on CreateConverter having run first
 * for the current solution.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.GH.Components.Keyed;

namespace RenraNex.Revit.GH.Components.FromRevit;

public class CompositeConverter_Component : ConverterComponent
{
    private const string ConvertersKey = "Composite_Converters";
    private Func<object, Grasshopper.Kernel.Types.IGH_Goo>? _resultGooFactory;

    public override Guid ComponentGuid => new Guid("7d7c4d7d-8c93-4df3-ae4b-3e620d55a5d2");
    public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary;

    public CompositeConverter_Component() : base("Composite Converter", "Composite",
        "Create a converter from a list of element converters.", "RenraNex.Revit", "Converters")
    { }

    protected override void RegisterConverterInputParams(ParamRegistry registry)
    {
        registry.Add<Converter_Param>("Converters", "C", "Converters to combine")
            .AsList().WithKey(ConvertersKey);
    }

    protected override IConverter? CreateConverter(ParamAccess access, Document? doc)
    {
        var converters = access.List<GH_Converter, IConverter>(ConvertersKey).GooOrEmpty();
        if (converters.Count == 0)
        {
            // When the list is empty, it is read once more through Get before null is returned in
            // place of a converter.
            access.List<GH_Converter, IConverter>(ConvertersKey).Get();
            return null;
        }

        // Only the first converter's ToGoo is kept, so every composite result is wrapped the way
        // that first converter would wrap its own.
        _resultGooFactory = converters[0].ToGoo;
        return CompositeConverterFactory.Create(converters.Select(g => g.Value));
    }

    /// <summary>
    /// Falls back to GH_ObjectWrapper when no factory has been stored yet or the factory returns
    /// null.
    /// </summary>
    protected override Grasshopper.Kernel.Types.IGH_Goo? CreateResultGoo(object? result) =>
        _resultGooFactory?.Invoke(result!) ?? new Grasshopper.Kernel.Types.GH_ObjectWrapper(result);
}
