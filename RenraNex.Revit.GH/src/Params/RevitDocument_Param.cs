/*
 * Declares the Grasshopper parameter that carries GH_RevitDocument values, filed under
 * RenraNex.Revit, Params, but hidden from the toolbar. Its fixed GUID identifies this parameter
 * type in saved definitions.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params;

public class RevitDocument_Param : GH_Param<GH_RevitDocument>
{
    public RevitDocument_Param() : base(new GH_InstanceDescription(
        "Revit Document", "Doc", 
        "Revit Document wrapper", 
        "RenraNex.Revit", "Params")){}

    public override Guid ComponentGuid
    {
        get { return new Guid("e5f526e9-8fcc-40f9-b919-891e3dd823b5"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
        get{return RenraNexGHResources.RenraNex_Red;}
    }

    public override GH_Exposure Exposure
    {
        get { return GH_Exposure.hidden; }
    }

}
