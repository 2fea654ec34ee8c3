/*
 * Defines a connection between HSS member types that creates no machining operations. It decides
 * which normals a member may take, whether a set of members may connect, and how far a member's
 * axis end moves. CanConnect first applies the base check. It then requires every member that has
 * a normal to sit nearly parallel or nearly perpendicular to the plane normal of the first two
 * members. ShouldAdjustAxisPoint and GetAxisAdjustment work as a pair: the first tests whether an
 * axis end meets the other member's axis, and the second returns a signed offset of half the other
 * member's width or height.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using System;
using System.Text.Json.Serialization;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;

namespace RenraNex.Connections
{
    [Serializable]
    [JsonDerivedType(typeof(HSSSimpleConnectionType), "RenraNex.Connections.HSSSimpleConnectionType")]
    public class HSSSimpleConnectionType : ConnectionType
    {
        /// <summary>
        /// A new set is built on each read, and it holds only HSSMemberType.
        /// </summary>
        protected override HashSet<Type> ValidMemberTypeTypes 
        {
            get {
                return new HashSet<Type>() { typeof(HSSMemberType) };
            }
        }

        public override string Name { get; set; } = "Simple HSS Connection";
        
        [JsonConstructor] 
        public HSSSimpleConnectionType()
        {

        }
     
        public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            Dictionary<Member, List<IOperation>> opsPerMember = new Dictionary<Member,List<IOperation>>();

            // Every connected member gets a key with an empty list, so callers find an entry for
            // each member but receive no operations.
            foreach (Member member in connection.Members)
            {
                opsPerMember[member] = new List<IOperation>(); 
            }

            return opsPerMember;
        }

        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
        {
            // Keeps the structure's member types that pass the base class test, in their original
            // order.
            return member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt)).ToList();
        }

        public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
        {
            Triple planarConnectionNormal = connection.GetPlanarConnectionNormal().Normalized(); 
            // Crossing the plane normal with this member's axis direction at the intersection
            // gives the in-plane direction perpendicular to the member.
            Triple svtMembersConnectionNormal = planarConnectionNormal.Cross(member.Axis.DirectionAtPoint(connection.IntersectionPoint)).Normalized();

            // Four candidates: the plane normal, the in-plane perpendicular, and the reverse of
            // each.
            return new List<Triple>() { planarConnectionNormal, planarConnectionNormal.Reverse(), svtMembersConnectionNormal, svtMembersConnectionNormal.Reverse() };
        }

        public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
            {
                return false;
            }

            foreach (Member member in members)
            {
                if (member.Normal != null)
                {
                    // The angle is in degrees, as the 180 and the degree tolerance show. The plane
                    // always comes from the first two members, whichever member is being checked.
                    double anglebetweenBottomFlangeNormals = Connection.GetPlanarConnectionNormal(members.ElementAt(0), members.ElementAt(1)).AngleWith(member.Normal, false);
                    double angleNorm = Math.Min(anglebetweenBottomFlangeNormals, 180 - anglebetweenBottomFlangeNormals);
                    // Rejects normals that are neither near 0° nor near 90°. With a tolerance of
                    // 2, a raw angle of 175° folds to 5°, and 5 ≥ 2 and 85 ≥ 2, so it fails. 89°
                    // passes because |90 − 89| = 1 < 2.
                    if (angleNorm >= planarityTolerance && Math.Abs(90 - angleNorm) >= planarityTolerance)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override bool ShouldAdjustAxisPoint(Connection connection, Member member, bool startPoint)
        {
            Triple memberAxisEnd = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
            Member otherMember = connection.GetOtherMember(member);

            // Returns true if any intersection of the two analytical axes lies within
            // IntersectionTolerance of the chosen end. With no intersections the result is false.
            foreach(Triple point in member.AnalyticalAxis.IntersectWith(otherMember.AnalyticalAxis))
            {
                if (memberAxisEnd.DistanceTo(point) <= connection.IntersectionTolerance)
                {
                    return true;
                }
            }

            return false;
        }

        public override double GetAxisAdjustment(Connection connection, Member member, bool startPoint)
        {
            Member otherMember = connection.GetOtherMember(member);
            IMemberType memberType = member.MemberType;
            HSSMemberType otherMemberType = otherMember.MemberType as HSSMemberType;

            // Passing true gives the angle in radians. The fold below maps it into [0, π/2], so
            // direction sign does not matter.
            double angle = member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).AngleWith(otherMember.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint), true);
            angle = Math.Min(angle, Math.PI - angle);
            
            double svtWidth = otherMemberType.Width;
            double svtHeight = otherMemberType.Height;

            // A member whose priority equals the other's counts as non-priority, so both members
            // of an equal pair get the negative offset.
            bool priorityMember = member.Priority > otherMember.Priority;
            // If the member's axis lines up with the other member's normal (|dot| > 0.5 for unit
            // vectors), the offset is half the other's height; otherwise it is half its width.
            // With width 4 and height 6 along the normal, the offset is 3.
            double distanceAdjustment = Math.Abs(member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).Dot(otherMember.Normal)) > 0.5 ? svtHeight / 2 : svtWidth / 2;
            // Near-collinear axes get no offset. PlanarityTolerance is in degrees, as in
            // CanConnect, and is converted to radians here.
            double planarityToleranceRadians = connection.PlanarityTolerance * Math.PI / 180;
            // After folding, angle % π equals angle, so this tests for near-collinear axes within
            // the tolerance.
            if (Math.Abs(angle % Math.PI) <= planarityToleranceRadians)
            {
                return 0;
            }
            else if (Math.Abs(angle - Math.PI / 2) <= planarityToleranceRadians)
            {
                // For perpendicular axes, the higher-priority member moves by +offset and the
                // other by −offset. With a 1° tolerance (about 0.01745 rad), an angle of 89.5°
                // falls in this branch.
                if (priorityMember) return distanceAdjustment;
                else return distanceAdjustment * -1;
            }
            
            // Oblique angles outside both tolerance bands get no offset.
            return 0;
        }

        /// <summary>
        /// Scaling leaves this type unchanged.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
