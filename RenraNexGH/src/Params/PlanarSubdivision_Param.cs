/*
 * Exposes the core planar subdivision parameter under this plugin's namespace by subclassing it
 * unchanged.
 */
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Params
{
  public class PlanarSubdivision_Param : RenraNex.GH.Core.Params.PlanarSubdivision_Param
  {
    public PlanarSubdivision_Param() : base()
    {
    }
  }
}
