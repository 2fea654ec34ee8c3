/*
 * Grasshopper component with no inputs that outputs a TrueCondition over object on each solve; its
 * description tells users the condition is always true.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Conditions;

public class TrueCondition_Component : STUDIOLicensedComponent
{
    public TrueCondition_Component() : base("True Condition", "True", "Condition that is always true", "RenraNex",
        "Conditions")
    { }

    /// <summary>
    /// Primary exposure puts it in the first group of the Conditions panel, alongside the And, Or,
    /// Not and False components.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // A fresh instance is created on each solve.
        DA.SetData(0, new GH_Condition(new TrueCondition<object>()));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("FB45B90F-ECBC-4487-BAC3-4EADEB5D1B35");
}
