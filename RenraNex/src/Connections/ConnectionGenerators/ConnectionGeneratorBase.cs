/*
 * Base for connection generators that starts both tolerances from the active project's values when
 * constructed. Subclasses supply the two generation methods.
 */
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.Connections.ConnectionGenerators
{
    public abstract class ConnectionGeneratorBase : IConnectionGenerator
    {
        /// <summary>
        /// Copied when the generator is constructed, so later project tolerance changes do not
        /// reach an existing generator.
        /// </summary>
        public double DistanceTolerance { get; set; } = RenraNexProject.ActiveProject.DistanceTolerance;
        public double AngularTolerance { get; set; } = RenraNexProject.ActiveProject.AngularTolerance;

        public abstract List<Connection> GenerateConnections(IEnumerable<Member> members);
        public abstract List<Connection> GenerateConnections(Member member, IEnumerable<Member> otherMembers);
    }
}
