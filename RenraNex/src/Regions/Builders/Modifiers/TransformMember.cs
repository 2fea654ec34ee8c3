/*
 * Post-build modifier that applies one fixed transform to the member once it is built.
 */
using System;
using System.Text.Json.Serialization;

using STUDIO.Core.Geometry;
using RenraNex.Members;
using STUDIO.Core;


namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(TransformMember), "RenraNex.Regions.Builders.Modifiers.TransformMember")]
    public class TransformMember : ModifierBase, IPostBuildModifier
    {
        public Transform Transform { get; set; }

        public TransformMember(Transform transform)
        {
            // A null transform is refused at construction, so Apply can pass Transform straight to
            // the member.
            Transform = transform ?? throw new ArgumentNullException(nameof(transform), "Transform cannot be null");
        }

        public void Apply(PostBuildContext c)
        {
            c.Member.Transform(Transform);
        }
    }
}
