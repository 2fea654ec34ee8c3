/*
 * Post-build modifier that moves the built member along the region plane's Z direction by half the
 * widest member width. For example, a widest width of 200 gives a shift of +100 along Z.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

using RenraNex.Members;
using STUDIO.Core.Geometry;

namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(MoveToFront), "RenraNex.Regions.Builders.Modifiers.MoveToFront")]
    public class MoveToFront : ModifierBase, IPostBuildModifier
    {
        public void Apply(PostBuildContext c)
        {
            // A member without a type counts as width 0.
            double maxWidth = c.Region.Members.Max(m => m.MemberType?.Width ?? 0);
            Transform t = Transform.CreateTranslation(c.Region.Plane.Z * (maxWidth / 2));
            c.Member.Transform(t);
        }
    }
}
