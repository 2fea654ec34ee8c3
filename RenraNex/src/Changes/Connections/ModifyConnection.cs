/*
 * Partial edit of one connection, where every property left null is not applied. Setting a
 * connection type also registers that type's id with the connection's structure.
 */
using RenraNex.Connections;
using STUDIO.Core.Changes;

namespace RenraNex.Changes.Connections
{
    public class ModifyConnection : Change<Connection>
    {
        /// <summary>
        /// A null Name is skipped, so a rename can sit alongside other edits without clearing the
        /// current name.
        /// </summary>
        public string Name { get; set; }
        public IConnectionType ConnectionType { get; set; }
        /// <summary>
        /// These nullable values mean "unchanged" when null, so false and zero can still be applied
        /// on purpose.
        /// </summary>
        public bool? InvertPriority { get; set; }

        public double? DistanceTolerance { get; set; }
        public double? AngularTolerance { get; set; }

        public override void Apply(Connection connection)
        {
            if (Name is not null)
            {
                connection.Name = Name;
            }
            if (ConnectionType is not null)
            {
                // Only the type's id is stored on the connection, and the type object itself is
                // not kept.
                connection.ConnectionTypeId = ConnectionType.Id;

                // Update the structure's connection types if this one is new
                if (connection.Structure is not null && !connection.Structure.ConnectionTypeIds.Contains(ConnectionType.Id))
                {
                    // The id is added only when the connection has a structure and the id is
                    // missing, so the structure's type id list gains no duplicate entries.
                    connection.Structure.ConnectionTypeIds.Add(ConnectionType.Id);
                }
            }
            if (InvertPriority.HasValue)
            {
                connection.InvertPriority = InvertPriority.Value;
            }
            if (DistanceTolerance.HasValue)
            {
                connection.DistanceTolerance = DistanceTolerance.Value;
            }
            if (AngularTolerance.HasValue)
            {
                connection.AngularTolerance = AngularTolerance.Value;
            }
        }
    }
}
