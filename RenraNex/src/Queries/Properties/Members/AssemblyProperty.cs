/*
 * Exposes a member's Assembly under the name "Assembly", so property paths can step from a Member
 * to its IAssembly.
 */
using STUDIO.Core.DataStructures.PropertyPaths;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Structures;

namespace RenraNex.Queries.Properties.Members
{
    public class AssemblyProperty:PropertyBase<Member, IAssembly>
    {
        public override string Name => "Assembly";
        public override IAssembly Get(Member obj)
        {
            return obj.Assembly;
        }
    }
}
