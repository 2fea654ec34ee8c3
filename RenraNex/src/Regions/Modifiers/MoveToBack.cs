/*
 * Shifts every member just built backwards along the region plane's Z axis, by half the width of
 * the widest member type in the region.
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
    [JsonDerivedType(typeof(MoveToBack), "RenraNex.Regions.Modifiers.MoveToBack")]
    public class MoveToBack:ModifierBase, IPostBuildModifier
    {
        public void Apply(PostBuildContext c)
        {
            // The widest type is taken over all members in the region, and a member without a type
            // counts as width zero. For example, widths 0.2 and 0.3 give a shift of -0.15 along Z.
            double maxWidth = c.RegionBuilder.Region.Members.Max(m => m.MemberType?.Width ?? 0d);
            Transform tr = Transform.CreateTranslation(c.RegionBuilder.Region.Plane.Z * (-maxWidth / 2));

            foreach (Member member in c.Members)
            {
                member.Transform(tr);
            }
        }
    }
}
