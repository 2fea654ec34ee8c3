/*
 * A condition that passes a connection only when its ConnectionTypeId equals the id given at
 * construction.
 */
using RenraNex.Members;
using STUDIO.Core.Conditions;
using System;
using RenraNex.Connections;

namespace RenraNex.Conditions.Connections
{
    [Serializable]
    public class IsConnectionType : Condition<Connection>
    {

        /// <summary>
        /// Matched by plain Guid equality; no type lookup is made.
        /// </summary>
        public Guid ConnectionTypeId { get; set; }

        public IsConnectionType(Guid connectionTypeId)
        {
            this.ConnectionTypeId = connectionTypeId;
        }


        public override bool Check(Connection connection)
        {
            return connection.ConnectionTypeId == ConnectionTypeId;

        }
    }
}
