/*
 * Reorders a structure's members with an AdjacencySolver and reverses the axes of members the
 * solver marks for flipping. The new order is written back to the structure and to each assembly's
 * member ids. The constructor builds the rules from end conditions that test whether an EndTruss
 * or Notch operation sits near a member's start or end. Apply must run the flips before storing
 * the order so that members are saved already reversed.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Changes.Structures;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Conditions.Members;
using RenraNex.Conditions.Operations;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Operations;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Evaluations;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Stud.Functions.AdjacencyOrdering;

public class OrderByAdjacencyRules : Change<Structure>
{
    public IReadOnlyList<AdjacencyRule> Rules { get; set; } = [];

    public OrderByAdjacencyRules()
    {
        var endTruss = new TypeName("EndTruss");
        var lipCut = new TypeName("LipCut");
        var notch = new TypeName("Notch");
        
        // An EndTruss counts when within 0.1 of an end and a Notch within 1.3. The "Left"
        // condition needs an EndTruss at the start with no Notch there, and the "Right" condition
        // needs the same at the end.
        var hasEndTruss = CreateEndCondition(endTruss, 0.1, true);
        var hasEndTrussOnOtherEnd = CreateEndCondition(endTruss, 0.1, false);
        var hasNotchOnStart = CreateEndCondition(notch, 1.3, true);
        var hasNotchOnEnd = CreateEndCondition(notch, 1.3, false);
        var endTrussNotchLeft = hasEndTruss.And(hasNotchOnStart.Not());
        var endTrussNotchRight = hasEndTrussOnOtherEnd.And(hasNotchOnEnd.Not());
        // True only when neither an EndTruss nor a Notch lies near the start, and likewise for the
        // end in the next line.
        var noEndTruss = hasEndTruss.Not().And(hasNotchOnStart.Not());
        var noEndTrussOnOtherEnd = hasEndTrussOnOtherEnd.Not().And(hasNotchOnEnd.Not());

        Rules = new[]
        {
            new AdjacencyRule("EndTruss/EndTruss", endTrussNotchRight, endTrussNotchLeft, 2),
            new AdjacencyRule("EndTruss/Shear", hasEndTrussOnOtherEnd, noEndTruss, 1),
            new AdjacencyRule("Shear/EndTruss", noEndTrussOnOtherEnd, hasEndTruss, 1),
            
            new AdjacencyRule("EndTruss/Notch", endTrussNotchRight, hasNotchOnStart, -1),
            new AdjacencyRule("Notch/EndTruss", hasNotchOnEnd, hasEndTruss, -1),
        };
    }

    private static ICondition<Member> CreateEndCondition(ICondition<IOperation> opCondition, double tolerance, bool atStart)
    {
        // Passing atStart and its negation tests exactly one end. With MatchType.Any, a single
        // operation that is both near that end and of the given type is enough to match.
        return new OperationsProxy(
            new IsCloseToEndPoint(tolerance, atStart, !atStart)
                .And(new OperationProxy(opCondition)),
            MatchType.Any);
    }

    public override void Apply(Structure value)
    {
        var result = new AdjacencySolver(Rules) { AllowFlip = true }.Solve(value.Members.ToArray());

        foreach (var (member, flip) in result)
        {
            if (flip)
            {
                ReverseAxis.Execute(member);
            }
        }

        var sortedMembers = result.Select(r => r.Member).ToList();

        value.Members = [.. sortedMembers];
        // Members are grouped by assembly id, and each assembly found gets its id list rebuilt in
        // solved order. Assemblies with no members in the result keep their old lists.
        foreach (var grouping in sortedMembers.GroupBy(m => m.AssemblyId))
        {
            value.Assemblies[grouping.Key].MemberIds = grouping.Select(m => m.Id).ToList();
        }
    }
}
