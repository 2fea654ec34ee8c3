/*
 * Grasshopper component with no inputs that outputs a HasMachine condition, which its description
 * says tests whether a member type has a machine assigned.
 */
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberTypes;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNex.GH.Conditions.MemberType;

public class HasMachine_Component : STUDIOLicensedComponent
{
    public HasMachine_Component() : base("(MemberType) Has Machine", "HasMach",
        "Condition that tests whether the member type has an machine assigned", "RenraNex", "Conditions")
    { }

    /// <summary>
    /// Tertiary exposure places it in the third group of the Conditions panel, beside the other
    /// member-type and operation conditions.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // HasMachine takes no arguments, so nothing from the canvas shapes the condition; a new
        // instance is created on each solve.
        var condition = new HasMachine();
        DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new("75ABE44F-43C2-468F-92B0-EF5B63D22198");
}
