/*
 * Applies one fixed transform to every member produced in the build step. The constructor rejects
 * a null transform, so Apply runs without checking for one.
 */
using RenraNex.Regions.Builders;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(TransformMember), "RenraNex.Regions.Modifiers.TransformMember")]
    public class TransformMember : ModifierBase, IPostBuildModifier
    {
        public Transform Transform { get; set; }

        public TransformMember(Transform transform)
        {
            Transform = transform ?? throw new ArgumentNullException(nameof(transform), "Transform cannot be null");
        }

        public void Apply(PostBuildContext c)
        {
            foreach (Member member in c.Members)
            {
                member.Transform(Transform);
            }
        }
    }
}
