/*
 * Applies the member-name helper to a structure with the fixed arguments true and 0.5.
 */
using RenraNex.Assemblies.Helpers;

namespace RenraNex.Structures.Strategies;

public class MemberNamingScheme : StructureStrategy
{
    public override void Execute(Structure renraNexObject)
    {
        MemberNameBestPracticizer.Apply(renraNexObject, true, 0.5);
    }
}
