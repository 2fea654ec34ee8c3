/*
 * Overrides parts of the member setup before members are built. Each property that is set replaces
 * the matching field of c.MemberSetup, and each one left null keeps the setup's value. One
 * instance can therefore change only the normal, the type, the priority or the justifications.
 */
using RenraNex.Regions.Builders;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(PropertyOverride), "RenraNex.Regions.Modifiers.PropertyOverride")]
    public class PropertyOverride : ModifierBase, IPreBuildModifier
    {
        public Vector3d Normal { get; set; }

        public Guid? MemberTypeId { get; set; }

        /// <summary>
        /// Unlike the other overrides, Priority defaults to 0, so a new instance resets the setup's
        /// priority unless Priority is set to null.
        /// </summary>
        public int? Priority { get; set; } = 0;

        public XJustification? XJustification { get; set; }

        public YJustification? YJustification { get; set; }

        public PropertyOverride()
        {
        }

        public void Apply(PreBuildContext c)
        {
            if (Normal != null)
            {
                c.MemberSetup.Normal = Normal;
            }

            if (MemberTypeId.HasValue)
            {
                c.MemberSetup.MemberTypeId = MemberTypeId.Value;
            }

            if (Priority.HasValue)
            {
                c.MemberSetup.Priority = Priority.Value;
            }

            if (XJustification.HasValue)
            {
                c.MemberSetup.XJustification = XJustification.Value;
            }

            if (YJustification.HasValue)
            {
                c.MemberSetup.YJustification = YJustification.Value;
            }
        }
    }
}
