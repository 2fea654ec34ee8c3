/*
 * Outputs a new stud in-plane connection type, referred to here as a dimple connection type. Its
 * one optional input sets OverridePriority, which is true when nothing is supplied. The result
 * goes out wrapped as a connection type.
 */
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using ConnectionType_GH = RenraNex.GH.Core.Params.GH_ConnectionType;
using StudDimpleConnectionType = RenraNex.Stud.ConnectionTypes.InPlane.StudInPlaneConnectionType;
using System.Drawing;
using STUDIO.GH.Params;
using System;

namespace RenraNexGH.Connections
{
  public class CreateDimpleConnectionType_Component : STUDIOLicensedComponent
  {


    public CreateDimpleConnectionType_Component()
       : base("Create Dimple Connection Type",
           "DimpleCon",
           "Create Stud Dimple Connection Type",
           "RenraNex", "02_Connections")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBooleanParameter(
        "Override Priority",
        "O",
        "If true, studs connecting to the open/soft side of another stud will always be considered higher priority",
        GH_ParamAccess.item, true);
      // Marked optional so the component still solves with the input unconnected, falling back to
      // the default of true.
      pManager[0].Optional = true;
      
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection Type", GH_ParamAccess.item);

    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      bool overridePriority = true;
      // The return value is ignored; when no value comes in, the local stays true, matching the
      // parameter default.
      DA.GetData(0, ref overridePriority);

      // A fresh instance is built on every solve, so outputs from separate solves never share one
      // object.
      StudDimpleConnectionType connectionType = new StudDimpleConnectionType();
      connectionType.OverridePriority = overridePriority;

      DA.SetData(0, new ConnectionType_GH(connectionType));

    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("ECDBBB07-7A7A-4143-A46D-0A7FDA5F54A3");
  }
}
