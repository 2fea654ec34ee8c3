/*
 * Defines the strongback connection through its built-in constraints alone. A connection qualifies
 * only if it includes stud members and its members intersect in the connection plane. Their
 * normals must be parallel, antiparallel or perpendicular within the connection's angular
 * tolerance. The left-bottom and right-bottom justification points must be coplanar within its
 * distance tolerance.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Stud.ConnectionTypes.Strongback;

[Serializable]
[JsonDerivedType(typeof(StrongbackConnectionType), "RenraNex.Stud.ConnectionTypes.Strongback.StrongbackConnectionType")]
public class StrongbackConnectionType : ConnectionType
{
    protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(
        Connection component)
    {
        // The tolerances are read from the connection passed in, so each connection is checked
        // against its own values.
        return
        [
            new IncludesMembersOfType(typeof(StudMemberType), true),
            new IntersectInConnectionPlane(),
            new ConnectionNormalRelation(NormalRelation.ParallelAntiparallelOrPerpendicular,
                component.AngularTolerance),
            new CoplanarXY(
            [
                (XJustification.Left, YJustification.Bottom),
                (XJustification.Right, YJustification.Bottom)
            ], component.DistanceTolerance)
        ];
    }
}
