/*
 * Splits members at the locations found by a setup's intersector and joins the pieces with
 * connections of the setup's type. It can also lengthen the pieces' axes, then regenerates the
 * structure once at the end. Apply first assigns each member to at most one setup and registers
 * every setup's member and connection type ids, including those of setups that matched no member.
 * For each matched member it then runs TrySplit, GenerateConnections and ApplyAxisAdjuster in that
 * order, because connections need the split pieces and the adjuster needs the new connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Changes.Structures;
using RenraNex.Conditions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Members.Helpers;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;

namespace RenraNex.Stud.Functions.AddExtendableDetails;

public class AddExtendableDetail : Change<Structure>
{
    private readonly List<ExtendableDetailSetup> _setups;

    public AddExtendableDetail(IEnumerable<ExtendableDetailSetup> setups)
    {
        _setups = setups.ToList();
    }

    public override void Apply(Structure structure)
    {
        // Splitting and axis transfer use this fixed tolerance, while grouping uses the project
        // distance tolerance, so a grouped member can still fail TrySplit and be skipped.
        var intersectorTolerance = 1e-3;

        var setupGroups = CreateSetupGroups(structure);

        foreach (var (setup, members) in setupGroups)
        {
            structure.MemberTypeIds.Add(setup.MemberType.Id);
            structure.ConnectionTypeIds.Add(setup.ConnectionType.Id);

            foreach (var member in members)
            {
                if (!TrySplit(member, setup, intersectorTolerance, out var splits))
                    continue;

                GenerateConnections(structure, splits, setup.ConnectionType, out List<Connection> newConnections);

                foreach (var connection in newConnections)
                {
                    ApplyAxisAdjuster(setup, connection, intersectorTolerance);
                }
            }
        }

        structure.Regenerate();
    }


    private Dictionary<ExtendableDetailSetup, List<Member>> CreateSetupGroups(Structure structure)
    {
        var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
        // Every setup gets an entry up front, so ToDictionary throws if the same setup instance is
        // passed twice.
        var setupGroups = _setups.ToDictionary(s => s, s => new List<Member>());
        
        foreach (var member in structure.Members)
        {
            var matchingSetup =
                _setups.FirstOrDefault(s => s.Condition.Check(member) && s.Intersector.TryGetIntersection(member, tolerance, out _));

            if (matchingSetup is not null)
            {
                setupGroups[matchingSetup].Add(member);
            }
        }

        return setupGroups;
    }


    private void ApplyAxisAdjuster(ExtendableDetailSetup setup, Connection connection, double tolerance)
    {
        if (setup.AxisAdjuster is null)
            return;

        foreach (var member in connection.Members)
        {
            // Each member of the connection is checked separately, so only some of its members may
            // be adjusted.
            if (!setup.AxisAdjuster.Condition.Check(new MemberConnectionPair(member,connection)))
                continue;

            // The adjuster writes the start and end extensions through these refs, and they stay
            // zero if it leaves them untouched.
            var extStart = 0.0;
            var extEnd = 0.0;
            setup.AxisAdjuster.GetExtension(member, connection, ref extStart, ref extEnd);

            var axisCurve = member.Axis.Analytical.Extend(extStart, extEnd);
            // The extended curve is cast to ISegmentedCurve and throws if it is not one, and the
            // normal is taken at parameter 0 of the existing axis.
            var axisTransfer = new AxisTransfer(member, [new SegmentedMemberAxis((ISegmentedCurve)axisCurve, member.Axis.NormalAt(0))], tolerance)
            {
                CreateNewMember = false
            };

            axisTransfer.Execute();
        }
    }

    private void GenerateConnections(Structure structure, List<Member> members, IConnectionType connectionType,
        out List<Connection> newConnections)
    {
        // The generator is limited to the setup's connection type and the distinct, non-null
        // member types of the split pieces.
        var generator = new ConnectionGenerator(
            [connectionType],
            members.Select(m => m.MemberType).OfType<IMemberType>().Distinct()
        );

        newConnections = generator.GenerateConnections(members);
        foreach (var connection in newConnections)
        {
            // Each new connection is stamped with the setup's connection type id before being
            // added to the structure.
            connection.ConnectionTypeId = connectionType.Id;
        }

        AddConnections.Execute(structure, newConnections);
    }

    private bool TrySplit(Member member, ExtendableDetailSetup setup, double tolerance, out List<Member> splitMembers)
    {
        splitMembers = new List<Member>();

        if (!setup.Intersector.TryGetIntersection(member, tolerance, out var locations))
            return false;

        splitMembers = Split.Execute(member, locations, tolerance);

        // Reverse changes which piece keeps its type: if Split returns A, B, C, reversing makes C
        // the ".C" piece, while B and A take the setup's member type and ".R".
        if (setup.Reverse)
        {
            splitMembers.Reverse();
        }

        // Fewer than two pieces means the member was not divided, so no names or types are changed
        // and no connections are made.
        if (splitMembers.Count < 2)
            return false;

        splitMembers.First().Name += ".C";
        foreach (var additionalMember in splitMembers.Skip(1))
        {
            additionalMember.MemberType = setup.MemberType;
            additionalMember.Name += ".R";
        }

        return true;
    }
}
