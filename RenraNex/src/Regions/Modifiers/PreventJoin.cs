/*
 * Marks each member produced in this build step, by its Id, so that the region builder disallows
 * merging it.
 */
using RenraNex.Regions.Builders;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(PreventJoin), "RenraNex.Regions.Modifiers.PreventJoin")]
    public class PreventJoin:ModifierBase, IPostBuildModifier
    {
        public void Apply(PostBuildContext c)
        {
            foreach (var member in c.Members)
            {
                c.RegionBuilder.DisallowMerge(member.Id);
            }
        }
    }
}
