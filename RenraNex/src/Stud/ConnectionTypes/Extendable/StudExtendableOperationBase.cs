/*
 * Base for connection details that punch a named machine operation into a stud member.
 * GenerateDetail finds the operation by OperationName on the member's stud machine and asks the
 * subclass for axis parameters. It then adds one Machine1dPunch per parameter, each tagged with
 * the connection as its source.
 */
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    public abstract class StudExtendableOperationBase : ConnectionMemberDetail
    {
        public string OperationName { get; set; } = "";


        // Constructors

        public StudExtendableOperationBase(string operationName)
        {
            OperationName = operationName;
        }


        // Methods

        protected override void GenerateDetail(Member member, Connection connection)
        {
            var type = GetOperationType(member);
            // Members that are not stud types, or whose machine is missing or lacks an operation
            // with this name, get no punches, and the subclass's locations are never computed.
            if (type is null)
            {
                return;
            }

            var punches = GetOperationLocations(member, connection).Select(o =>
                new Machine1dPunch(type, o, OperationSource.Connection, connection.Id));
            member.Operations.AddRange(punches);
        }

        /// <summary>
        /// Each returned parameter becomes its own punch, so repeated values give repeated punches.
        /// </summary>
        protected abstract List<double> GetOperationLocations(Member member, Connection connection);

        private IMachine1dPunchType? GetOperationType(Member member)
        {
            return (member.MemberType as StudMemberType)?.StudMachine?.GetOperation(OperationName);
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
        }
    }
}
