/*
 * Grasshopper component that wraps a single incoming condition in a NOT condition built by
 * ConditionFactory and outputs it. The output stays empty when no condition arrives.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Factories;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Condition = STUDIO.Core.Conditions.ICondition;

namespace RenraNex.GH.Conditions;

public class NotCondition_Component : STUDIOLicensedComponent
{
    public NotCondition_Component() : base("Not Condition", "Not", "Invert a condition", "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var ghCondition = new GH_Condition();
        // GetData returns false when the input has no data, and the solve then stops with nothing
        // set.
        if (!DA.GetData(0, ref ghCondition)) return;
        
        // Both the wrapper and its Value are checked for null, and either one being null ends the
        // solve with no output.
        var condition = ghCondition?.Value;
        if (condition is null) return;

        // Only a non-null condition reaches the factory.
        var notCondition = ConditionFactory.CreateNotCondition(condition);
        DA.SetData(0, new GH_Condition(notCondition));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("A9381A5C-FD3D-429C-BA70-926A3E29A8E4");
}
