/*
 * Adds a punch named by PunchName to a stud where it meets a CRC member through a
 * CrcStudConnectionType. The punch is placed between two YYPointHelper points on the stud and
 * shifted by Justification within that span and by Offset. The detail is skipped at a terminal CRC
 * when pass-through is off, and also when the stud's machine lacks the punch or no points are
 * found.
 */
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.CRC.ConnectionTypes;
using RenraNex.Systems.CRC.MemberTypes;

namespace RenraNex.Systems.CRC.Details;

public class CrcStudPassThrough : ConnectionMemberDetail
{
    public string PunchName { get; set; } = "Service";

    /// <summary>
    /// Fraction of the free span: 0.5 centres the punch, while 0 and 1 put its edge at either end;
    /// mirrored when the stud is flipped.
    /// </summary>
    public double Justification { get; set; } = 0.5;

    public double Offset { get; set; }

    protected override void GenerateDetail(Member member, Connection connection)
    {
        if (member.MemberType is not StudMemberType) return;

        var crc = connection.GetOtherMember(member);
        if (crc.MemberType is not CrcMemberType) return;

        if (connection.ConnectionType is not CrcStudConnectionType crcConnection) return;
        if (!crcConnection.PassThroughAtCrcEnds && IsTerminal.Check(crc, connection, true, true)) return;

        {
            var punchType = GetOperationType(member);
            if (punchType == null) return;

            var location = GetOperationLocation(member, crc, connection, punchType);
            if (location == null) return;

            var punch = new Machine1dPunch(punchType, location.Value,
                OperationSource.Connection,
                connection.Id);
            // The punch records the connection as its source, together with the connection's Id.
            member.Operations.Add(punch);
        }
    }

    private double? GetOperationLocation(Member stud, Member crc, Connection connection, IMachine1dPunchType punch)
    {
        var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

        var bottom = YYPointHelper.GetPointAt(YYPoint.BottomBottom, stud, connection, tolerance);
        var top = YYPointHelper.GetPointAt(YYPoint.BottomTop, stud, connection, tolerance);

        if (bottom == null || top == null) return null;

        var webLength = bottom.DistanceTo(top);
        var punchLength = punch.GetLength();
        var memberLength = stud.Length;
        // Flipped when the CRC's normal points against the stud's direction; mirroring
        // Justification and the sign of Offset keeps both measured the same way relative to the
        // CRC's normal.
        var isFlipped = connection.GetLocalMemberNormal(crc.Id)
            .Dot(connection.GetLocalMemberDirection(stud.Id).Normalized()) < 0;

        double flippedJustification;
        if (isFlipped)
        {
            flippedJustification = 1 - Justification;
        }
        else
        {
            flippedJustification = Justification;
        }

        var webCenterParameter = stud.Axis.ParameterAtPoint(Point3d.Average(new[] { bottom, top }));
        // Only the span left over after the punch is distributed, and dividing by stud length
        // gives a fraction of the stud. Example: span 6, punch 2, Justification 1, stud 100 gives
        // (4 * 0.5) / 100 = 0.02.
        var justificationOffset = (webLength - punchLength) * (flippedJustification - 0.5) / memberLength;
        var offsetParameter = Offset / memberLength;
        if (!isFlipped)
        {
            offsetParameter *= -1;
        }

        return webCenterParameter + justificationOffset + offsetParameter;
    }

    private IMachine1dPunchType GetOperationType(Member member)
    {
        if (member.MemberType is not StudMemberType studMemberType) return null;

        // Null when the stud has no machine or the machine has no such punch, and then no punch is
        // added.
        return studMemberType.StudMachine?.GetOperation(PunchName);
    }
}
