/*
 * Lets property paths step from a Member to its Structure, which is published under the name
 * "Structure".
 */
using STUDIO.Core.DataStructures.PropertyPaths;
using RenraNex.Members;
using RenraNex.Structures;

namespace RenraNex.Queries.Properties.Members
{
    public class StructureProperty:PropertyBase<Member, Structure>
    {
        public override string Name => "Structure";
        public override Structure Get(Member obj)
        {
            return obj.Structure;
        }
    }
}
