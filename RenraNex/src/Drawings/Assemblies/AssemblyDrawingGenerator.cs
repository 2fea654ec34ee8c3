/*
 * Produces plan-view drawing elements for an assembly by running the member generators over each
 * member the assembly returns, then the connection generators over each distinct connection those
 * members reference. Member elements come first in the returned list, followed by connection
 * elements. Within each group, elements are ordered by item and then by the generator's position
 * in its list. Both lists are read on every call, so changes made through the properties take
 * effect on the next Generate.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Drawings;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Drawings.Assemblies;
using RenraNex.Members;

namespace RenraNex.Drawings.Assemblies
{
    /// <summary>
    /// The default RenraNex drawing generator to draw assemblies in plan view.
    /// </summary>
    public class AssemblyDrawingGenerator : DrawingGenerator<IAssembly>
    {
        /// <summary>
        /// Member generators.
        /// </summary>
        public List<IDrawingGenerator<Member>> MemberGenerators { get; set; }
        
        /// <summary>
        /// Connection generators.
        /// </summary>
        public List<IDrawingGenerator<Connection>> ConnectionGenerators { get; set; }

        /// <summary>
        /// Both lists are stored as the given references, not copied, so later changes to the
        /// caller's lists are seen here.
        /// </summary>
        public AssemblyDrawingGenerator(List<IDrawingGenerator<Member>> memberGenerators, List<IDrawingGenerator<Connection>> connectionGenerators)
        {
            MemberGenerators = memberGenerators;
            ConnectionGenerators = connectionGenerators;
        }

        /// <inheritdoc />
        public override IEnumerable<IDrawingElement> Generate(IAssembly item, ViewSettings view)
        {
            var result = new List<IDrawingElement>();
            var members = item.GetMembers();
            
            foreach (var member in item.GetMembers())
            {
                // SelectMany appends every generator's output for this member; an empty generator
                // list adds nothing.
                result.AddRange(MemberGenerators.SelectMany(g => g.Generate(member, view)));
            }

            // Distinct keeps a connection shared by several members from being drawn once per
            // member.
            var connections = members.SelectMany(m => m.Connections).Distinct();
            
            foreach (var connection in connections)
            {
                result.AddRange(ConnectionGenerators.SelectMany(g => g.Generate(connection, view)));
            }
            
            // The result can be empty when the assembly has no members or no generators are set.
            return result;
        }
    }
}
