/*
 * Region wrapper built on Structure_GH. Its Region property casts the held value and gives null
 * when it is not a Region, and Duplicate wraps a duplicated region.
 */
using RenraNex.Projects;
using RenraNex.Regions;

namespace RenraNexGH.Params
{

  public class Region_GH : Structure_GH
  {
    public new Region Region => Value as Region;

    public override bool IsValid
    {
      get { return Value != null; }
    }

    public override string TypeName
    {
      get { return "RegionGH"; }
    }

    public override string TypeDescription
    {
      get { return "RenraNex Region"; }
    }

    public Region_GH() { }

    public Region_GH(Region region) : base(region) { }

    public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
    {
      // Calls Duplicate on the cast value, so this needs Value to be a Region.
      return new Region_GH(Region.Duplicate());
    }

    public override string ToString() { return Value.ToString(); }
  }
}
