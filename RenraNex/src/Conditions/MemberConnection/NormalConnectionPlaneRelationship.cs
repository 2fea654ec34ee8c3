/*
 * A condition on a member-connection pair that compares the member's local normal with the
 * connection's planar normal. Both are normalized, so their dot product is the cosine of the angle
 * between them.
 */
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core;
using STUDIO.Core.Conditions;
using System;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class NormalConnectionPlaneRelationship : Condition<MemberConnectionPair>
    {

        /// <summary>
        /// Serialized as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public ConnectionPlaneRelationship Relationship { get; set; }



        public NormalConnectionPlaneRelationship(ConnectionPlaneRelationship relationship)
        {
            Relationship = relationship;
        }

        public override bool Check(MemberConnectionPair value)
        {

            var connectionNormal = value.Connection.GetPlanarConnectionNormal().Normalized();
            var memberNormal = value.Connection.GetLocalMemberNormal(value.Member.Id).Normalized();


            var dotProduct = connectionNormal.Dot(memberNormal);

            var angularTolerance = RenraNexProject.ActiveProject.AngularTolerance;

            // Parallel accepts either facing: with an angular tolerance of 0.01 it needs a |dot|
            // of at least cos(0.01), about 0.99995. InPlane needs a |dot| of at most 0.01, meaning
            // nearly perpendicular normals. Any other value fails.
            return Relationship switch
            {
                ConnectionPlaneRelationship.Parallel => Math.Abs(dotProduct) >= Math.Cos(angularTolerance),
                ConnectionPlaneRelationship.InPlane => Math.Abs(dotProduct) <= angularTolerance,
                _ => false
            };
        }
    }
}
