using RenraNex.Connections;
using STUDIO.Core.Changes;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Connections
{
    /// <summary>
    /// Gives a connection the first of the ranked connection types that is valid for it; a
    /// connection for which none is valid keeps its type.
    /// </summary>
    public class PreferConnectionTypes : Change<Connection>
    {
        public List<IConnectionType> RankedConnectionTypes { get; set; } = new List<IConnectionType>();

        public override void Apply(Connection connection)
        {
            // Each type is checked on a copy set to that type, since IsValidTypeFor also tries the
            // type the connection already has.
            IConnectionType validType = RankedConnectionTypes.FirstOrDefault(type =>
            {
                Connection candidate = connection.Duplicate();
                candidate.Context = connection.Context;
                candidate.ConnectionTypeId = type.Id;
                return type.IsValidTypeFor(candidate);
            });

            if (validType is not null)
            {
                new ModifyConnection() { ConnectionType = validType }.Apply(connection);
            }
        }
    }
}
