/*
 * User data that ties a Rhino object to a Region. The region's own id also serves as its structure
 * id, and relinking casts the matching Structures entry, giving null when that entry is not a
 * Region.
 */
using Rhino.DocObjects.Custom;
using RenraNex.Projects;
using RenraNex.Regions;
using System;
using System.Runtime.InteropServices;

namespace RenraNex.Rhino.Data
{
  [Guid("b667fb1d-803a-4cc0-b946-910c5ed13c47")]
  public class RegionData : RenraNexUserData<Region>
  {
    public RegionData()
    { }

    public RegionData(Region region)
      : base(region, region.Id)
    {
    }

    protected override Region GetProjectObject(RenraNexProject project)
    {
      return project.Structures[RenraNexObjectId] as Region;
    }
  }
}
