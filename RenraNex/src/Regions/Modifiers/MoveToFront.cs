/*
 * Shifts every member just built forward along the region plane's Z axis, in the opposite
 * direction to MoveToBack.
 */
using RenraNex.Regions.Builders;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Members;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(MoveToFront), "RenraNex.Regions.Modifiers.MoveToFront")]
    public class MoveToFront : ModifierBase, IPostBuildModifier
    {
        public void Apply(PostBuildContext c)
        {
            // The distance comes from the widest member type in the whole region, not only the
            // members being moved. For example, widths 0.2 and 0.3 give +0.15 along Z, and a
            // member without a type counts as zero.
            double maxWidth = c.RegionBuilder.Region.Members.Max(m => m.MemberType?.Width ?? 0d);
            Transform tr = Transform.CreateTranslation(c.RegionBuilder.Region.Plane.Z * (maxWidth / 2));

            foreach (Member member in c.Members)
            {
                member.Transform(tr);
            }
        }
    }
}
