/*
 * Lets a point generator written for single members run on an assembly by passing it each member
 * that the assembly returns from GetMembers.
 */
using STUDIO.Core.Drawings.Generators.Points;
using RenraNex.Assemblies;
using System.Collections.Generic;

namespace RenraNex.Drawings.Points.Assemblies
{
    public class MembersProxy : MultiProxy<IAssembly, RenraNex.Members.Member>
    {
        public MembersProxy(IPointGenerator<RenraNex.Members.Member> generator) : base(generator)
        {
        }
        protected override IEnumerable<RenraNex.Members.Member> GetProxies(IAssembly value)
        {
            return value.GetMembers();
        }
    }
}
