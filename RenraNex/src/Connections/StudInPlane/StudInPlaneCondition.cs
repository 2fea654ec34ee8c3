using RenraNex.Members;
using RenraNex.Projects;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Connections.OperationGenerators.Conditions;
using STUDIO.Core.Serialization;

namespace RenraNex.Connections.StudInPlane
{
    [JsonConverter(typeof(InterfaceJsonConverter<StudInPlaneCondition>))]
    public abstract class StudInPlaneCondition : ConnectionOperationCondition
    {
        #region Static Methods
        /// <summary>
        /// The direction is taken along the member, pointing away from the joint. At the end point
        /// it is reversed so that it also points into the member. The hard side is the side where
        /// this direction opposes the other member's normal.
        /// </summary>
        public static bool ConnectsOnHardSide(Member member, Connection connection)
        {
            var memberConnectionDirection = member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).Normalized();

            if (member.AnalyticalAxis.End.DistanceTo(connection.IntersectionPoint) < connection.IntersectionTolerance)
            {
                memberConnectionDirection = memberConnectionDirection.Reverse();
            }

            var otherMember = connection.GetOtherMember(member);

            var connects = memberConnectionDirection.Dot(otherMember.Normal);

            return connects < 0;
        }

        /// <summary>
        /// Decides which of the two members at a connection takes priority. The order is: member
        /// Priority, then terminal over through member, then hash code, then the connection type
        /// override.
        /// </summary>
        public static bool IsHigherPriority(Member member, Connection connection)
        {
            var otherMember = connection.GetOtherMember(member);
            //Check if at terminal
            var thisIsTerminal = IsTerminal(member, connection);
            var connectsOnHardSide = ConnectsOnHardSide(member, connection);
            var otherTerminal = IsTerminal(otherMember, connection);
            var otherConnectsOnHardSide = ConnectsOnHardSide(otherMember, connection);
            //See which is has the highest prio, >= so that if they are equal the higher hash code is more important (avoids conflicts)
            bool thisHasPrio = member.Priority > otherMember.Priority;
            if (member.Priority == otherMember.Priority)
            {
                if (thisIsTerminal == otherTerminal)
                {
                    //If both or neither are terminal, the higher hash code wins
                    thisHasPrio = member.GetHashCode() >= otherMember.GetHashCode();
                }
                else
                {
                    //If not equal than a terminal member is of higher priority
                    thisHasPrio = thisIsTerminal;
                }
            }

            //Check override
            if (connection.ConnectionType is StudInPlaneNormalConnectionType sipn)
            {
                // Under the override, a terminal member meeting a through member on its soft side
                // takes priority. The result is inverted when both members are R sections.
                if (sipn.OverridePriority)
                {
                    var memberType = member.MemberType as StudMemberType;
                    var otherMemberType = otherMember.MemberType as StudMemberType;
                    if (thisIsTerminal && !otherTerminal && !connectsOnHardSide)
                    {
                        thisHasPrio = true;
                        //If both are R sections, invert the priority
                        if (memberType.Section == StudSection.R && otherMemberType.Section == StudSection.R)
                        {
                            thisHasPrio = !thisHasPrio;
                        }
                    }
                    else if (!thisIsTerminal && otherTerminal && !otherConnectsOnHardSide)
                    {
                        thisHasPrio = false;
                        //If both are R sections, invert the priority
                        if (memberType.Section == StudSection.R && otherMemberType.Section == StudSection.R)
                        {
                            thisHasPrio = !thisHasPrio;
                        }
                    }
                    //If only one member is an R section, that member has priority
                    if (memberType.Section == StudSection.R && otherMemberType.Section != StudSection.R)
                    {
                        thisHasPrio = true;
                    }
                    if (memberType.Section != StudSection.R && otherMemberType.Section == StudSection.R)
                    {
                        thisHasPrio = false;
                    }
                }
            }
            return thisHasPrio;
        }

        #endregion
    }
}
