/*
 * Base for generators that turn a connection into punch operations on a member. GenerateDetail
 * resolves the named operation from the member's 1d punch machine and asks the subclass for axis
 * parameters through GetOpLocations. It then appends one Machine1dPunch per parameter to the
 * member, tagged with the connection id and the machine id.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections.DetailGenerators
{
    public abstract class OperationGenerator : ConnectionMemberDetail
    {
        /// <summary>
        /// Operation name, as found in the 1d machine associated with the member
        /// </summary>
        public string OperationName { get; set; } = "";

        protected abstract List<double> GetOpLocations(Member member, Connection connection);

        public OperationGenerator(string operationName, 
            ICondition<MemberConnectionPair> condition)
        {
            OperationName = operationName;
            Condition = condition;
        }

        protected override void GenerateDetail(Member member, Connection connection)
        {
            // Covers both a null MemberType and a machine that is not a 1d punch machine; in
            // either case nothing is added.
            if (!(member.MemberType?.Machine is IPunchMachine1d))
                return;
            var op = (member.MemberType.Machine as IPunchMachine1d).GetOperation(OperationName);
            if (op == null)
                return;

            // Each parameter becomes a separate punch at that position on the member axis,
            // recorded as coming from this connection.
            var ops = GetOpLocations(member, connection)
                .Select(t => new Machine1dPunch(op.Name, t, OperationSource.Connection, connection.Id, member.MemberType.MachineId));

            member.Operations.AddRange(ops);
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
        }
    }
}
