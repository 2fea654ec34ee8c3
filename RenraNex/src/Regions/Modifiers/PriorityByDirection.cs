/*
 * Sets each built member's priority from how closely its axis direction lines up with a chosen
 * direction. The member's starting direction is moved to world space and projected onto
 * PrimaryDirection. The result is mapped into PriorityDomain and rounded to an integer.
 */
using RenraNex.Regions.Builders;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.CustomAttributes;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(PriorityByDirection), "RenraNex.Regions.Modifiers.PriorityByDirection")]
    public class PriorityByDirection:ModifierBase, IPostBuildModifier
    {
        public Vector3d PrimaryDirection { get; set; }

        public Domain PriorityDomain { get; set; }

        public bool Absolute { get; set; }

        public PriorityByDirection(Vector3d primaryDirection, Domain priorityDomain, bool absolute)
        {
            // Normalising here keeps the dot product between -1 and 1 whenever the member
            // direction also has unit length.
            PrimaryDirection = primaryDirection.Normalized();
            PriorityDomain = priorityDomain;
            Absolute = absolute;
        }

        public void Apply(PostBuildContext c)
        {
            var domain = Absolute ? Domain.Normal : new Domain(-1, 1);
            // With Absolute, the sign is dropped so opposite directions get the same priority.
            // Without it, the projection is treated as spanning -1 to 1.
            Func<Vector3d, double> projection = Absolute ? (p) => Math.Abs(p.Dot(PrimaryDirection)) : (p) => p.Dot(PrimaryDirection);

            Transform plane2world = Transform.CreatePlaneToWorldTransform(c.RegionBuilder.Region.Plane);

            foreach (var member in c.Members)
            {
                // The direction is read in the region plane's coordinates and moved to world
                // space, so it can be compared with PrimaryDirection.
                Vector3d dir = member.Axis.DirectionAtParameter(0);
                dir.Transform(plane2world);
                // The projection is remapped from its own domain into the priority range and
                // rounded.
                member.Priority = (int)Math.Round(PriorityDomain.RemapParameterToValue(domain.RemapValueToParameter(projection(dir))));
            }
        }
    }
}
