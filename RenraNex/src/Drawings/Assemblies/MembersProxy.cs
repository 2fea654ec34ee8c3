/*
 * Wraps a member drawing generator so it can be applied to an assembly. GetProxies supplies that
 * assembly's members as the items the MultiProxy base works with.
 */
using System.Collections.Generic;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using RenraNex.Assemblies;
using RenraNex.Members;

namespace RenraNex.Drawings.Assemblies
{
    /// <summary>
    /// Proxies the members of an assembly to a drawing generator.
    /// </summary>
    [Serializable]
    public class MembersProxy : MultiProxy<IAssembly, Member>
    {
        public MembersProxy(IDrawingGenerator<Member> generator) : base(generator)
        {
        }

        /// <inheritdoc />
        protected override IEnumerable<Member> GetProxies(IAssembly value)
        {
            // Members are passed through as the assembly returns them, with no filtering or
            // de-duplication, unlike the connection proxy.
            return value.GetMembers();
        }
    }
}
