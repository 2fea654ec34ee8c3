/*
 * A modification strategy that renames every member returned by the region's GetAllMembers through
 * MemberNameBestPracticizer, passing the region plane and an empty string.
 */
using RenraNex.Assemblies.Helpers;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.ModificationStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(StandardNaming), "RenraNex.Regions.ModificationStrategies.StandardNaming")]
    public class StandardNaming : RegionStrategy
    {
        [JsonConstructor]
        public StandardNaming()
        {
            Name = "StandardNaming";
        }

        public override void Execute(Region region)
        {
            MemberNameBestPracticizer.Apply(region.GetAllMembers(), region.Plane, string.Empty);
        }

        /// <summary>
        /// Nothing to scale, because the strategy holds no lengths.
        /// </summary>
        public override void Scale(double factor) {}
    }
}
