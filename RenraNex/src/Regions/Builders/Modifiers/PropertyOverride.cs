/*
 * Pre-build modifier that copies each set override onto the member setup before the member is
 * built. A property left null keeps the setup's existing value.
 */
using System;
using System.Text.Json.Serialization;

using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(PropertyOverride), "RenraNex.Regions.Builders.Modifiers.PropertyOverride")]
    public class PropertyOverride : ModifierBase, IPreBuildModifier
    {
        public Vector3d? Normal { get; set; }

        public Guid? MemberTypeId { get; set; }

        /// <summary>
        /// Priority starts at 0 rather than null, so a new override sets priority to 0 unless it is
        /// cleared.
        /// </summary>
        public int? Priority { get; set; } = 0;

        public XJustification? XJustification { get; set; }

        public YJustification? YJustification { get; set; }

        public PropertyOverride() : base() { }


        public void Apply(PreBuildContext c)
        {
            if (Normal != null) c.MemberSetup.Normal = Normal;
            if (MemberTypeId != null) c.MemberSetup.MemberTypeId = MemberTypeId.Value;
            if (Priority != null) c.MemberSetup.Priority = Priority.Value;
            if (XJustification != null) c.MemberSetup.XJustification = XJustification.Value;
            if (YJustification != null) c.MemberSetup.YJustification = YJustification.Value;
        }

    }

}
