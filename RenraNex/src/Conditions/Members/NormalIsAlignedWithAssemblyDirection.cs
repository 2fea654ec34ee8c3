/*
 * Tests whether a member's axis normal at parameter 0 lines up, within AngleRange, with Direction
 * expressed in the member's planar assembly, and can also accept the opposite normal.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility;
using RenraNex.Assemblies;
using RenraNex.Members;
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    [Serializable]
    public class NormalIsAlignedWithAssemblyDirection : Condition<Member>
    {
        public Vector3d Direction { get; set; }
        public bool AcceptReverse { get; set; }
        /// <summary>
        /// This default stays only when the two-argument constructor is used; the JSON constructor
        /// replaces it.
        /// </summary>
        public Domain AngleRange { get; set; } = new Domain(-0.01, 0.01);


        [JsonConstructor]
        public NormalIsAlignedWithAssemblyDirection(Vector3d direction, bool acceptReverse, Domain angleRange)
        {
            Direction = direction;
            AcceptReverse = acceptReverse;
            AngleRange = angleRange;
        }

        public NormalIsAlignedWithAssemblyDirection(Vector3d direction, bool acceptReverse)
        {
            Direction = direction;
            AcceptReverse = acceptReverse;
        }

        public override bool Check(Member member)
        {
            // Without a planar assembly there is no plane to orient Direction in, so the member
            // fails.
            if (member.Assembly is not IPlanarAssembly planarAssembly)
                return false;

            // Direction is given in the assembly plane's frame and oriented into that plane; both
            // vectors are normalized before their angle is measured.
            Vector3d checkDirection = planarAssembly.Plane.Orient(Direction).Normalized();
            Vector3d normalDir = member.Axis.NormalAt(0).Normalized();

            double angle = Math.Min(checkDirection.AngleTo(normalDir), normalDir.AngleTo(checkDirection));

            // A positive TestNumberInclusion result counts as inside the range.
            if (AngleRange.TestNumberInclusion(angle) > 0)
                return true;

            if (AcceptReverse)
            {
                // Example: a normal exactly opposite the oriented direction measures pi and fails
                // the default range; reversed it measures 0 and passes.
                normalDir = normalDir.Reverse();

                angle = Math.Min(checkDirection.AngleTo(normalDir), normalDir.AngleTo(checkDirection));

                if (AngleRange.TestNumberInclusion(angle) > 0)
                    return true;
            }

            return false;
        }
    }
}
