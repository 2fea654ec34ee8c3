/*
 * Holds the settings of a structure change: a geometric Transform and a member condition, both
 * required by the constructor.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Commands;
using RenraNex.Members;

namespace RenraNex.Structures.Changes;

public partial class TransformMembers : Change<Structure>
{
    public Transform Transform { get; set; }
    
    public ICondition<Member> Condition { get; set; }

    public TransformMembers(Transform transform, ICondition<Member> condition)
    {
        Transform = transform;
        Condition = condition;
    }
}
