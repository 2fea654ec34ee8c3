/*
 * Defines a connection between rib member types that adds no operations and never offsets axis
 * ends. Normals come only from the plane of a polyline axis. ShouldAdjustAxisPoint uses the same
 * test as the HSS connection: an axis end within IntersectionTolerance of an axis intersection.
 * GetAxisAdjustment still returns zero for that end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;

namespace RenraNex.Connections
{
    [Serializable]
    [JsonDerivedType(typeof(RibSlotConnectionType), "RenraNex.Connections.RibSlotConnectionType")]
    public class RibSlotConnectionType : ConnectionType
    {
        protected override HashSet<Type> ValidMemberTypeTypes 
        {
            get {
                // Holds only RibMemberType; a new set is built on each read.
                return new HashSet<Type>() { typeof(RibMemberType) };
            }
        }

        public override string Name { get; set; } = "Rib Slot Connection";
        
        [JsonConstructor] 
        public RibSlotConnectionType()
        {

        }

        public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            // This dictionary is returned with no entries, so unlike the HSS type, callers get no
            // key for either member.
            Dictionary<Member, List<IOperation>> opsPerMember = new Dictionary<Member,List<IOperation>>();

            // Indexing Members[1] requires the connection to hold at least two members.
            Member member1 = connection.Members[0];
            Member member2 = connection.Members[1];
            Triple intersectionPoint = connection.IntersectionPoint;
            double intersectionAngle = member1.AnalyticalAxis.DirectionAtPoint(intersectionPoint).AngleWith(member2.AnalyticalAxis.DirectionAtPoint(intersectionPoint), true);
            intersectionAngle = Math.Min(intersectionAngle, Math.PI - intersectionAngle);

            return opsPerMember;
        }

        public override bool ShouldAdjustAxisPoint(Connection connection, Member member, bool startPoint)
        {
            Triple memberAxisEnd = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
            Member otherMember = connection.GetOtherMember (member);
            
            // Returns true when any intersection of the two axes lies within IntersectionTolerance
            // of the chosen end. With no intersections the result is false.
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
            // The offset is zero for every member and end.
            return 0;
        }

        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
        {
            // Keeps the structure's member types that pass the base class test, in order.
            return member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt)).ToList();
        }

        public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
        {
            Member otherMember = connection.GetOtherMember(member);
            List<Triple> normals = new List<Triple>();
            
            // Only a polyline axis yields normals. Any other curve type produces an empty list.
            Polyline axisPolyline = member.AnalyticalAxis as Polyline;
            if(axisPolyline != null)
            {
                Plane plane = axisPolyline.GetPlane();
                // The plane's Z axis and its negation are the two candidates.
                normals.Add(plane.Z);
                normals.Add(plane.Z * -1);

            }
            return normals;
        }

        /// <summary>
        /// Scaling leaves this type unchanged.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
