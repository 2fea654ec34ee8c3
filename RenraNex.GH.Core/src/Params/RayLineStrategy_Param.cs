/*
 * Adds a Grasshopper parameter holding GH_RayLineStrategy values, with item access and quarternary
 * exposure, under RenraNex / 00_Params.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Runtime.Remoting;

namespace RenraNex.GH.Core.Params
{
  public class RayLineStrategy_Param : GH_Param<GH_RayLineStrategy>
  {
    public RayLineStrategy_Param()
      : base("RayLineStrategy", "RLS", "Ray Line Intersection Strategy", "RenraNex", "00_Params", GH_ParamAccess.item) { }

    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    /// <summary>
    /// Grasshopper finds this parameter in saved definitions by this GUID.
    /// </summary>
    public override Guid ComponentGuid => new Guid("65362e70-5d61-4c61-beb4-08425fabc5a9");
    protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
  }
}
