/*
 * Holds the settings of a structure change: the member intersectors, a tolerance, and an optional
 * member condition that is null when the constructor is not given one.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Commands;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;

namespace RenraNex.Structures.Changes;

public partial class SplitMembers : Change<Structure>
{
    public IEnumerable<IMemberIntersector> Intersectors { get; set; }
    
    public ICondition<Member> Condition { get; set; }
    
    public double Tolerance { get; set; }

    public SplitMembers(IEnumerable<IMemberIntersector> intersectors, double tolerance, ICondition<Member> condition = null)
    {
        Intersectors = intersectors;
        Condition = condition;
        Tolerance = tolerance;
    }
}
