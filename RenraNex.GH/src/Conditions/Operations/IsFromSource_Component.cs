/*
 * Grasshopper component that turns an integer source code into an OperationSource value and
 * outputs an IsFromSource condition for it.
 */
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Grasshopper.Kernel;
using System;
using System.Drawing;
using RenraNex.Conditions.Operations;
using RenraNex.Operations;

namespace RenraNex.GH.Conditions.Operations;

public class IsFromSource_Component : STUDIOLicensedComponent
{
    public IsFromSource_Component() : base("(Operation) Is From Source", "OpSrc",
        "Condition that checks whether an operation is from a kind of source", "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        // The last argument makes 0, listed as User, the default when nothing is connected.
        pManager.AddIntegerParameter("Source", "S",
            "Type of source. 0 = User, 1 = Member, 2 = Connection, 3 = Assembly, 4 = Marker.", GH_ParamAccess.item,
            0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        int sourceInt = 0;
        // The result of GetData is ignored, so when no value can be read sourceInt keeps its
        // initial 0.
        DA.GetData(0, ref sourceInt);

        // The cast maps the integer straight onto OperationSource, since C# enum casts do no range
        // check; for example, 3 becomes the member with value 3, which the input description lists
        // as Assembly.
        var source = (OperationSource)sourceInt;
        var condition = new IsFromSource(source);
        
        DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new("E58312D1-4BBB-4CFB-8901-E6942D42E6A4");
}
