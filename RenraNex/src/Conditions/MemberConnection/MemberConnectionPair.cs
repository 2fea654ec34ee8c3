/*
 * Bundles a member with one connection it takes part in, so member conditions can use the
 * connection as context.
 */
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Conditions.MemberConnection
{
    public class MemberConnectionPair
    {
        public Member Member { get; set; }
        public Connection Connection { get; set; }
        
        public MemberConnectionPair(Member member, Connection connection)
        {
            this.Member = member;
            this.Connection = connection;
        }
    }
}
