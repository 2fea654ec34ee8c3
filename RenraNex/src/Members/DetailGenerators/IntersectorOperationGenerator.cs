/*
 * Holds the settings for placing an operation prototype by way of a member intersector, with a
 * tolerance and two filters. The constructor sets only the prototype and the intersector, so
 * Tolerance starts at 0 and both filters start as TrueCondition, which accepts every member and
 * every member-operation pair.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;

namespace RenraNex.Members.DetailGenerators;

public class IntersectorOperationGenerator
{
    public IMemberIntersector Intersector { get; set; }
    
    public IOperation OperationPrototype { get; set; }

    public double Tolerance { get; set; }
    
    public ICondition<Member> MemberCondition { get; set; } = new TrueCondition<Member>();
    
    public ICondition<MemberOperationPair> OperationCondition { get; set; } = new TrueCondition<MemberOperationPair>();

    public IntersectorOperationGenerator(IOperation operationPrototype, IMemberIntersector intersector)
    {
        OperationPrototype = operationPrototype;
        Intersector = intersector;
    }
}
