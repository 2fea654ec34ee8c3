using System;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;

namespace RenraNex.Structures.Helpers;

public partial class ModifyMembers
{
    /// <summary>
    /// With no condition set, every member is a candidate.
    /// </summary>
    public ICondition<Member> Condition { get; set; } = new TrueCondition<Member>();
    public IMemberType MemberType { get; set; }
    public Vector3d Normal { get; set; }
    public int? Priority { get; set; }
    public string Name { get; set; }
    public XJustification? XJustification { get; set; }
    public YJustification? YJustification { get; set; }

    /// <summary>
    /// Properties left null are not applied to the members.
    /// </summary>
    public void Execute(Structure structure)
    {
        if (structure == null)
        {
            throw new ArgumentNullException(nameof(structure), "Structure cannot be null.");
        }

        // Get the modified members
        var modifiedMembers = GetModifiedMembers(structure);

        // Leave early if we don't have any changes to make
        if (modifiedMembers.Count <= 0)
            return;

        // Replace the members in the structure
        structure.ReplaceMembers(modifiedMembers);
    }
}
