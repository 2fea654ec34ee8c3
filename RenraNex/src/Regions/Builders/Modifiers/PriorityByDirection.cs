using System;
using System.Text.Json.Serialization;

using RenraNex.Members;
using STUDIO.Core.Geometry;

namespace RenraNex.Regions.Builders.Modifiers
{
    /// <summary>
    /// Sets member priority from how closely the member axis lines up with a primary direction.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(PriorityByDirection), "RenraNex.Regions.Builders.Modifiers.PriorityByDirection")]
    public class PriorityByDirection : ModifierBase, IPostBuildModifier
    {
        public Vector3d PrimaryDirection { get; set; }

        public Domain PriorityDomain { get; set; }

        public bool Absolute { get; set; }

        public PriorityByDirection(Vector3d primaryDirection, Domain priorityDomain, bool absolute)
        {
            // The direction is normalized so the dot product with a direction vector stays within
            // -1 to 1.
            PrimaryDirection = primaryDirection.Normalized();
            PriorityDomain = priorityDomain;
            Absolute = absolute;
        }

        public void Apply(PostBuildContext c)
        {
            // With Absolute set, |dot| is read as a parameter on Domain.Normal; otherwise the signed
            // dot is read on -1..1. The parameter is mapped onto PriorityDomain and rounded to an int.
            Domain objDomain = Absolute ? Domain.Normal : new(-1, 1); // back towards standard 1 and -1
            Func<Vector3d, double> getDot = Absolute ? a => Math.Abs(a.Dot(PrimaryDirection)) : a => a.Dot(PrimaryDirection);

            Transform transform = Transform.CreatePlaneToWorldTransform(c.Region.Plane);
            Vector3d worldAxisDir = c.Member.Axis.DirectionAtParameter(0);
            // The axis direction is converted from plane coordinates to world coordinates, so the
            // comparison with the world-space primary direction is meaningful.
            worldAxisDir.Transform(transform);
            c.Member.Priority = (int)Math.Round(PriorityDomain.RemapParameterToValue(objDomain.RemapValueToParameter(getDot(worldAxisDir))));
        }
    }
}
