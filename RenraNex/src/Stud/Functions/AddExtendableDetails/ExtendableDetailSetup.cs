/*
 * Holds one rule for AddExtendableDetail. The condition and intersector choose which members are
 * split. The connection type joins the pieces, and the member type is given to every piece except
 * the first. The optional axis adjuster lengthens connected members, and Reverse decides which
 * end's piece keeps its original type.
 */
using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Stud.Functions.AddExtendableDetails;

public class ExtendableDetailSetup(
    StudExtendableConnectionType connectionType,
    StudMemberType memberType,
    IMemberIntersector intersector,
    ICondition<Member> condition,
    StudExtendableAxisAdjuster axisAdjuster,
    bool reverse)
{
    public StudExtendableConnectionType ConnectionType { get; } = connectionType;
    public StudMemberType MemberType { get; } = memberType;
    public IMemberIntersector Intersector { get; } = intersector;
    public ICondition<Member> Condition { get; } = condition;
    /// <summary>
    /// May be null, in which case AddExtendableDetail skips axis adjustment.
    /// </summary>
    public StudExtendableAxisAdjuster AxisAdjuster { get; set; } = axisAdjuster;
    public bool Reverse { get; set; } = reverse;
}
