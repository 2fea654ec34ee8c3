using RenraNex.Regions;
using RenraNex.Projects;
using RenraNex;

namespace RenraNexRhino.Data
{
    /// <summary>
    /// A class that represents a Rhino UserData object used to store RenraNex data about a RhinoObject representing a RenraNex Region.
    /// </summary>
    [System.Runtime.InteropServices.Guid("b667fb1d-803a-4cc0-b946-910c5ed13c47")]
    public class RegionData : RenraNexUserData<Region>
    {
        /// <summary>
        /// Creates an instance of an empty <see cref="RegionData"/>.
        /// </summary>
        public RegionData() : base()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="RegionData"/>.
        /// </summary>
        /// <param name="region"><see cref="Region"/> of data.</param>
        public RegionData(Region region) : base(region, region.Id)
        {
        }

        protected override Region GetProjectObject(RenraNexProject project)
        {
            // The stored object id is used as a structure key, because a region is stored among
            // the structures; this returns null when that structure is not a Region.
            return project.Structures[RenraNexObjectId] as Region;
        }
    }
}
