/*
 * Base for details applied to each member of a connection. Execute checks Condition for every
 * member and calls GenerateDetail for those that pass. The default TrueCondition accepts every
 * member.
 */
using STUDIO.Core;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Conditions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Projects;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    [JsonConverter(typeof(DiscriminatedConverter<ConnectionMemberDetail>))]
    public abstract class ConnectionMemberDetail : IComponentDetail<Connection>
    {
        public virtual ICondition<MemberConnectionPair> Condition { get; set; } = new TrueCondition<MemberConnectionPair>();

        protected abstract void GenerateDetail(Member member, Connection connection);

        public void Execute(Connection connection)
        {
            foreach (var member in connection.Members)
            {
                // Each check receives a new pair of the member and its connection, so conditions
                // can depend on both.
                if (Condition.Check(new(member, connection)))
                {
                    GenerateDetail(member, connection);
                }
            }
        }

        public virtual void Scale(double factor)
        {
            // Scaling goes only to the condition, so subclasses with their own lengths should
            // override this method.
            Condition.Scale(factor);
        }
    }
}
