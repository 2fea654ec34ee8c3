/*
 * Grasshopper component that takes one text value and outputs a TypeName condition for it; its
 * description says it checks whether an operation is a specific type.
 */
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.Operations;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNex.GH.Conditions.Operations;

public class TypeName_Component : STUDIOLicensedComponent
{
    public TypeName_Component()
        : base("(Operation) Type Name", "Type", "Condition that checks whether an operation is a specific type",
            "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        // No default is given here, so an unconnected input leaves the name at the value
        // SolveInstance starts with.
        pManager.AddTextParameter("Type Name", "N", "Type name", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        string name = "";
        // The result of GetData is ignored, so the condition is built even when no text was read,
        // using the initial string set above.
        DA.GetData(0, ref name);

        var condition = new TypeName(name);
        DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new("D4649B9C-A5A9-4413-89E7-88E5DB93375C");
}
