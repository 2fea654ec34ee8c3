/*
 * Adds punch operations along the part of a member that an intersector finds. The member is
 * filtered first, and its intersection values are turned into a length-based domain. The code then
 * resolves a punch type, either from the prototype or from the member's machine, and the strategy
 * spreads punch-sized domains over that target. Each spread domain becomes one duplicated punch,
 * which the operation filter may keep or reject. The kept punches are appended in one batch before
 * the member type finalizes its details. Any failed step returns early, so the member is left
 * unchanged.
 */
using STUDIO.Core.Algorithms.DomainSpaces;
using STUDIO.Core.Algorithms.DomainSpaces.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Intersectors.Implementations;
using STUDIO.Core.Intersectors.Primitives;
using STUDIO.Core.Utility.Operations;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Machines;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;

namespace RenraNex.Members.DetailGenerators;

/// <summary>
/// Provides a mechanism to distribute a punch operation along a member's length.
/// </summary>
public class DomainPunchGenerator : Change<Member>, IChange<Member>
{
    public IMemberIntersector Intersector { get; set; }
    
    public IMachine1dPunch PunchPrototype { get; set; }

    public IDomainDistributionStrategy Strategy { get; set; }

    public double Inflation { get; set; }

    public double Tolerance { get; set; }

    public ICondition<Member> MemberCondition { get; set; } = new TrueCondition<Member>();
    
    public ICondition<MemberOperationPair> OperationCondition { get; set; } = new TrueCondition<MemberOperationPair>();

    public DomainPunchGenerator(IMachine1dPunch punchPrototype, IMemberIntersector intersector, IDomainDistributionStrategy strategy)
    {
        PunchPrototype = punchPrototype;
        Intersector = intersector;
        Strategy = strategy;
    }

    public override void Apply(Member member)
    {
        // MemberCondition defaults to a TrueCondition, so every member passes unless a stricter
        // filter is set.
        if (!MemberCondition.Check(member)) return;
        
        // Get matching domains
        if (!Intersector.TryGetIntersection(member, Tolerance, out var domains)) return;
        // The intersection values are normalized, so multiplying them by member length gives
        // length units, for example 0.25 on a length-8 member becomes 2; Inflation then widens the
        // domain before the strategy fills it.
        var targetDomain = new Domain((from item in domains select item * member.Length)).Inflate(Inflation);
        var targetSpace = new DomainSpace(targetDomain);
        
        // Get the detail (operation type)
        if(!TryGetPunchType(member, out var opType) || opType == null)
            return;
        
        // Resolve the distributed locations up-front
        var domain = opType.GetLengthDomain();
        if (domain is null) return;
        // This finds where value 0 of the punch's length domain sits as a parameter. Each spread
        // domain is read back at that same parameter and divided by member length, which gives a
        // normalized location. For example, a linear punch domain of [-1, 1] puts 0 at parameter
        // 0.5, a spread domain of [3, 5] gives 4, and on a length-8 member the location is 0.5.
        var prototypeCenter = domain.RemapValueToParameter(0);
        var locations = Strategy.Distribute(targetSpace, domain)
            .Select(d => d.RemapParameterToValue(prototypeCenter) / member.Length).ToList();
        
        // Create punches for the resolved locations
        List<IOperation> newOperations = [];
        foreach (var location in locations)
        {
            // The prototype is never added to the member; each location gets what Duplicate
            // returns, with its own Location set.
            var newOperation = PunchPrototype.Duplicate();
            newOperation.Location = location;
            // The filter sees the member paired with the candidate punch before the punch is
            // added, so a rejected candidate is dropped without ever reaching member.Operations.
            if (OperationCondition.Check(new MemberOperationPair(member, newOperation)))
                newOperations.Add(newOperation);
        }
        // FinalizeDetails runs even if the filter kept no punches, as long as the member has a
        // MemberType.
        member.Operations.AddRange(newOperations);
        
        // finalize details
        member.MemberType?.FinalizeDetails(member);
    }

    /// <summary>
    /// The prototype's own Type wins. Otherwise the method looks up an operation with the
    /// prototype's Name on the member type's machine, but only if that machine is an
    /// IPunchMachine1d. If neither source gives a type, it returns false with opType null.
    /// </summary>
    private bool TryGetPunchType(Member member, out IMachine1dPunchType? opType)
    {
        // default to the prototype's local type
        opType = null;
        if (PunchPrototype.Type != null)
        {
            opType = PunchPrototype.Type;
            return true;
        }

        // otherwise, get the machine operation from the member with the same name as the prototype
        if (member.MemberType?.Machine is IPunchMachine1d punchMachine)
        {
            opType = punchMachine.GetOperation(PunchPrototype.Name);
            return opType != null;
        }

        return opType != null;
    }
}
