/*
 * Checks whether two parallel stud members can be joined side by side, one as web member and one
 * as flange member, and turns such a joint into web punch operations on both. CanConnect and
 * CanBeWebAndFlangeMember compare the measured axis spacing with expected spacings for a face-in
 * and a face-out layout. They also test the members' normals against those allowed by
 * GetValidFlangeMemberNormals and GetValidWebMemberNormals. ComputeMemberOperations takes the
 * overlap of the two closest parallel axis segments, splits it at nearby connection points and
 * other strongback overlaps, trims a seam off each piece and spaces holes along what is left. Both
 * members get the same hole points, measured along their own axes.
 */
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Structures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections;

[Serializable]
[JsonDerivedType(typeof(StudParallelStrongbackConnectionType), "RenraNex.Connections.StudParallelStrongbackConnectionType")]
public class StudParallelStrongbackConnectionType : ConnectionType
{
    public override string Name { get; set; } = "Stud Parallel Strongback Connection";
    /// <summary>
    /// Holes per span come from rounding span length over this value, so actual spacing can end up
    /// slightly above or below it; Scale multiplies it with the model.
    /// </summary>
    public double AlignmentHoleSpacing { get; set; } = 6; // Maximum alignment hole spacing in inches

    protected override HashSet<Type> ValidMemberTypeTypes => new() { typeof(StudMemberType) };

    /// <summary>
    /// Overlap of the two members' closest parallel axis segments; ComputeMemberOperations measures
    /// every cut parameter and hole point on this one line.
    /// </summary>
    private Line GetAxisIntersection(Member member1, Member member2, double planarityTolerance)
    {
        var (member1Segment, member2Segment) = GetClosestParallelAxisSegments(member1, member2, planarityTolerance);
        return Line.CreateBooleanIntersection([member1Segment, member2Segment]);
    }
    public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
    {
        var operations = new Dictionary<Member, List<IOperation>>();
        // Members[0] is tried as web member first; if it cannot be web against Members[1] the
        // roles swap without a second check. The roles only decide which way the overlap line
        // points.
        var webMember = connection.Members[0]!;
        var flangeMember = connection.Members[1];
        // Assume parallel definition is the same for structure as well as connection type.
        if (!CanBeWebAndFlangeMember(webMember, 
                                    flangeMember, 
                                    connection.IntersectionTolerance, 
                                    connection.PlanarityTolerance))
        {
            webMember = connection.Members[1]!;
            flangeMember = connection.Members[0]!;
        }
        // segments keeps the order of connection.Members, so index i in the loop below pairs each
        // member with its own segment.
        var (member1Segment, member2Segment) = GetClosestParallelAxisSegments(connection.Members[0]!, connection.Members[1]!, connection.PlanarityTolerance);
        List<Line> segments = new() { member1Segment, member2Segment };
        var axisIntersection = GetAxisIntersection(connection.Members[0]!, connection.Members[1]!, connection.PlanarityTolerance);
        var (webMemberSeg, flangeMemberSeg) = GetClosestParallelAxisSegments(webMember, flangeMember, connection.PlanarityTolerance);

        // Make sure the axis intersection is facing the same direction as the flange member
        if (axisIntersection.Direction.Normalized().Dot(flangeMemberSeg.Direction.Normalized()) < 0)
        {
            axisIntersection = (Line)axisIntersection.Reverse();
        }

        // Cut parameters live in axisIntersection's parameter space, 0 at its start and 1 at its
        // end, so the whole overlap is one span until other connections split it.
        List<double> cutParameters = new() { 0, 1 };
        for (int i = 0; i < connection.Members.Count; i++)
        {
            var member = connection.Members[i];
            var segment = segments[i];
            // Part of this member's segment lying on the overlap; any connection of the member
            // whose intersection point is within IntersectionTolerance of it adds a cut at that
            // point's parameter.
            var lineOnMember = Line.CreateBooleanIntersection([segment, axisIntersection]);
            var otherMemberConnections = member.Connections.Where(c => c.IntersectionPoint is not null);
            var closeConnections = otherMemberConnections.Where(c => lineOnMember.DistanceTo(c.IntersectionPoint) < connection.IntersectionTolerance);
            cutParameters.AddRange(closeConnections.Select(c => axisIntersection.ParameterAtPoint(c.IntersectionPoint)));
        }

        foreach (var member in connection.Members)
        {
            // Other strongback connections on either member, this one excluded by Id, may share
            // part of the same line; their overlap ends and their nearby connection points also
            // become cuts, so spans stop there.
            var otherConnections = member.Connections.Where(c => c.ConnectionType is StudParallelStrongbackConnectionType && c.Id != connection.Id);
            foreach (var otherConnection in otherConnections)
            {
                var otherMember = otherConnection.GetOtherMember(member);
                var (otherMemberSegment, otherNormalMemberSegment) = GetClosestParallelAxisSegments(member, otherMember, otherConnection.PlanarityTolerance);
                var lineOnOtherNormalSegment = Line.CreateBooleanIntersection([otherNormalMemberSegment, axisIntersection]);
                // Null when the other pair's segment does not overlap this line; then that
                // connection adds no cuts.
                if (lineOnOtherNormalSegment is not null)
                {
                    var otherNormalMemberConnections = otherMember.Connections.Where(c => c.IntersectionPoint is not null);
                    var otherNormalCloseConnections = otherNormalMemberConnections.Where(c => lineOnOtherNormalSegment.DistanceTo(c.IntersectionPoint) < otherConnection.IntersectionTolerance);
                    cutParameters.AddRange(otherNormalCloseConnections.Select(c => axisIntersection.ParameterAtPoint(c.IntersectionPoint)));

                    // Same overlap as lineOnOtherNormalSegment; its two end points bound the
                    // stretch shared with the other strongback.
                    var intersectionLineNormalDomain = Line.CreateBooleanIntersection([axisIntersection, otherNormalMemberSegment]);
                    cutParameters.Add(axisIntersection.ParameterAtPoint(intersectionLineNormalDomain.Start));
                    cutParameters.Add(axisIntersection.ParameterAtPoint(intersectionLineNormalDomain.End));
                }
            }

        }

        // Duplicates are removed by exact equality and the cuts sorted, so neighbours in the list
        // bound each span.
        cutParameters = [.. cutParameters.Distinct().OrderBy(x => x)];
        List<Domain> flangeMemberSegments = new();

        // Seam length is 1.5 times the tallest member height, turned into a fraction of the
        // overlap. Example: height 3.5 on a 70 long overlap gives 3.5 * 1.5 / 70 = 0.075.
        var seamLengthDistance = connection.Members.Select(m => m.MemberType.Height).Max()* 1.5 / axisIntersection.Length;

        for (var i = 0; i < cutParameters.Count - 1; i++)
        {
            // Each interval between neighbouring cuts loses the seam length at both ends; with
            // cuts 0 and 1 and the example above the span runs 0.075 to 0.925. Intervals shorter
            // than two seam lengths come out negative and are skipped.
            var start = cutParameters[i] + seamLengthDistance;
            var end = cutParameters[i + 1] - seamLengthDistance;
            if (end - start < 0)
            {
                continue;
            }
            var segment = new Domain(start, end);
            flangeMemberSegments.Add(segment);
        }

        var flangeMemberParams = new List<double>();
        for (var septIndex = 0; septIndex < flangeMemberSegments.Count; septIndex++)
        {
            var septum = flangeMemberSegments[septIndex];
            // Continuing the example, 0.85 * 70 / 6 = 9.92 rounds to 10, spacing is 0.085, and
            // Range(0, 11) places 11 holes from 0.075 to 0.925, so both span ends get a hole.
            var numberOfHoles = (int)Math.Round(septum.Size * axisIntersection.Length / AlignmentHoleSpacing);
            var spacing = septum.Size / numberOfHoles;
            var holes = new List<double>();
            // A span short enough to round to zero holes gets one hole at its midpoint; spacing is
            // not used then.
            if (numberOfHoles > 0)
            {
                holes.AddRange(Enumerable.Range(0, numberOfHoles + 1).Select(j => septum.Start + j * spacing));
            }
            else
            {
                holes.Add((septum.Min + septum.Max) / 2);
            }
            
            flangeMemberParams.AddRange(holes);
            // Only the first span gets extra holes at its first hole, and only the last span at
            // its last hole. With a single span both branches run, so both of its ends get them.
            if (septIndex == 0)
            {
                // Offsets scale with the seam fraction: in the example 0.075 * 0.1875 = 0.0140625
                // is added to the first hole's parameter and 0.075 * -0.25 = -0.01875 to it for
                // the second extra hole.
                var additionalStart = seamLengthDistance * 0.1875;
                var createAdditionalStart = seamLengthDistance * -0.25;
                flangeMemberParams.Add(holes.First() + additionalStart);
                flangeMemberParams.Add(holes.First() + createAdditionalStart);
            }
            if (septIndex == flangeMemberSegments.Count - 1)
            {
                // Same two offsets, with the same signs, applied to the last hole of the last
                // span.
                var additionalEnd = seamLengthDistance * 0.1875;
                var createAdditionalEnd = seamLengthDistance * -0.25;
                flangeMemberParams.Add(holes.Last() + additionalEnd);
                flangeMemberParams.Add(holes.Last() + createAdditionalEnd);
            }
        }
        // Parameters become 3D points on the overlap so each member can measure them along its own
        // axis.
        var flangeMemberPoints = flangeMemberParams.Select(p => axisIntersection.PointAtParameter(p)).ToList();

        for (int i = 0; i < connection.Members.Count; i++)
        {
            // Both members receive the same list of points, so the holes in the pair line up.
            var operationPoints = flangeMemberPoints;
            var member = connection.Members[i];
            var axis = member.Axis;
            var studType = member.MemberType as StudMemberType;
            // Every hole uses the stud machine's "Web" operation cast to WebThreePunch, placed at
            // a distance along the member axis computed as parameter times axis length.
            var webOpType = studType!.StudMachine.GetOperation("Web") as WebThreePunch;
            var webOps = operationPoints.Select(p => axis.ParameterAtPoint(p) * axis.Length).Select(l => new StudOperation(webOpType!, l));
            // Assigning by member replaces any list stored earlier for the same member.
            operations[member] = new List<IOperation>(webOps);
        }

        return operations;
    }

    public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
    {
        // The member's assigned stud type, or else every stud type in its structure; connection is
        // not consulted.
        return new(GetMemberTypesToConsider(member));
    }

    /// <summary>
    /// Gathers every normal the member could take here: both flange layouts, face out and face in,
    /// and the web layout, for each candidate type. The candidate type is passed as the flange type
    /// for the web normals too.
    /// </summary>
    public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
    {
        var otherMember = connection.GetOtherMember(member);
        List<Triple> normals = [];
        foreach (var memberType in GetMemberTypesToConsider(member))
        {
            normals.AddRange(GetValidFlangeMemberNormals(member, otherMember, memberType, connection.PlanarityTolerance, true));
            normals.AddRange(GetValidFlangeMemberNormals(member, otherMember, memberType, connection.PlanarityTolerance, false));
            normals.AddRange(GetValidWebMemberNormals(otherMember, member, memberType, connection.PlanarityTolerance));
        }
        return normals;
    }

    /// <summary>
    /// Checks run in order (count, shared structure, parallel axes, orthogonal normals, stud types,
    /// then spacing and normals in either web/flange order) and the first failure returns false.
    /// </summary>
    public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
    {
        if (members.Count() != 2)
        {
            return false;
        }

        var member1 = members.ElementAt(0);
        var member2 = members.ElementAt(1);

        Structure structure = member1.Structure;

        if (member2.Structure != structure)
        {
            return false;
        }

        if (!AreParallel(member1, member2, planarityTolerance))
        {
            return false;
        }

        if (!NormalsAreOrthogonal(member1, member2, planarityTolerance))
        {
            return false;
        }

        foreach (var member in members)
        {
            if (!IsValidConnectionTypeFor(member.MemberType))
            {
                return false;
            }
        }

        

        // Either member may be the web; the reverse order is tried only when the first fails.
        bool success = CanBeWebAndFlangeMember(member1, member2, distanceTolerance, planarityTolerance);
        if (!success)
        {
            success = CanBeWebAndFlangeMember(member2, member1, distanceTolerance, planarityTolerance);
        }

        if (!success)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tries each pair of candidate types, so unset types try every stud type in the structure. The
    /// measured axis distance must match the face-in or face-out expected distance within
    /// distanceTolerance, and then both the flange normal for that layout and the web normal must
    /// fit; the first match returns true.
    /// </summary>
    private bool CanBeWebAndFlangeMember(Member webMember, Member flangeMember, double distanceTolerance, double planarityTolerance)
    {
        if (!IsValidConnectionTypeFor(webMember.MemberType))
        {
            return false;
        }
        foreach (var webMemberType in GetMemberTypesToConsider(webMember))
        {
            foreach (var flangeMemberType in GetMemberTypesToConsider(flangeMember))
            {
                var actualMemberDistance = GetDistanceBetweenMembers(webMember, flangeMember, planarityTolerance);

                var intersectionDistanceFaceIn = GetIntersectionDistance_FaceIn(webMemberType, flangeMemberType);
                if (Math.Abs(actualMemberDistance- intersectionDistanceFaceIn) <= distanceTolerance)
                {

                    bool flangeSuccessFaceIn = FlangeNormalsAreValid(webMember, flangeMember, flangeMemberType, planarityTolerance, false);
                    bool webSuccess = WebNormalsAreValid(webMember, flangeMember, flangeMemberType, planarityTolerance);
                    if (flangeSuccessFaceIn && webSuccess)
                    {
                        return true;
                    }
                }
                var intersectionDistanceFaceOut = GetIntersectionDistance_FaceOut(webMemberType, flangeMemberType);
                if (Math.Abs(actualMemberDistance - intersectionDistanceFaceOut) <= distanceTolerance)
                {
                    bool flangeSuccessFaceOut = FlangeNormalsAreValid(webMember, flangeMember, flangeMemberType, planarityTolerance, true);
                    bool webSuccess = WebNormalsAreValid(webMember, flangeMember, flangeMemberType, planarityTolerance);
                    if (flangeSuccessFaceOut && webSuccess)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A member without a normal is not constrained here. The angle is compared against 90, so
    /// AngleWith and planarityTolerance are read in degrees.
    /// </summary>
    private bool NormalsAreOrthogonal(Member member1, Member member2, double planarityTolerance)
    {
        if (member1.Normal is null || member2.Normal is null)
        {
            return true;
        }
        return Math.Abs(90 - member1.Normal.AngleWith(member2.Normal)) < planarityTolerance;
    }

    /// <summary>
    /// Passes when the web member has no normal, or when its normal lies within planarityTolerance
    /// of any of the four web normals allowed for this flange type.
    /// </summary>
    private bool WebNormalsAreValid(Member webMember, Member flangeMember, IMemberType flangeType, double planarityTolerance)
    {
        if (webMember.Normal is null)
        {
            return true;
        }

        var validWebNormals = GetValidWebMemberNormals(flangeMember, webMember, flangeType, planarityTolerance);
        foreach (var webNormal in validWebNormals)
        {
            if (webMember.Normal.AngleWith(webNormal) <= planarityTolerance)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test for the flange member, against the two normals of the chosen face-in or face-out
    /// layout.
    /// </summary>
    private bool FlangeNormalsAreValid(Member webMember, Member flangeMember, IMemberType flangeType, double planarityTolerance, bool faceOut)
    {
        if (flangeMember.Normal is null)
        {
            return true;
        }

        var validFlangeNormals = GetValidFlangeMemberNormals(flangeMember, webMember, flangeType, planarityTolerance, faceOut);
        foreach (var flangeNormal in validFlangeNormals)
        {
            if (flangeMember.Normal.AngleWith(flangeNormal) <= planarityTolerance)
            {
                return true;
            }
        }

        return false;
    }

    private double GetDistanceBetweenMembers(Member member1, Member member2, double planarityTolerance)
    {
        return GetVectorBetweenMembers(member1, member2, planarityTolerance).Magnitude;
    }

    /// <summary>
    /// Vector from member1's axis to member2's: the closest point on member1 to member2, then
    /// member2's point at that point's parameter. Its length is the measured spacing compared with
    /// the expected face distances.
    /// </summary>
    private Triple GetVectorBetweenMembers(Member member1, Member member2, double planarityTolerance)
    {
        var (member1Segment, member2Segment) = GetClosestParallelAxisSegments(member1, member2, planarityTolerance);

        var closestPointOnMember1 = member1.AnalyticalAxis.ClosestPointTo(member2.AnalyticalAxis);
        var closestPointOnMember2 = member2.AnalyticalAxis.PointAtParameter(member2.AnalyticalAxis.ParameterAtPoint(closestPointOnMember1));
        return closestPointOnMember2 - closestPointOnMember1;
    }

    /// <summary>
    /// Flange normals are the flange-to-web direction turned about the flange axis by asin(half
    /// width / distance), once each way; face out reverses both. Example: width 1.625 at distance
    /// 2.8675 gives asin(0.283), about 16.5 degrees. If half the width exceeds the distance, Asin
    /// gives NaN and the angle falls back to 90 degrees.
    /// </summary>
    private List<Triple> GetValidFlangeMemberNormals(Member flangeMember, Member webMember, IMemberType flangeType, double planarityTolerance, bool faceOut)
    {
        var distanceBetweenMembers = GetDistanceBetweenMembers(webMember, flangeMember, planarityTolerance);
        var vecBetweenMembers = GetVectorBetweenMembers(flangeMember, webMember, planarityTolerance).Normalized(); // From Flange Member to Web Member
        var angleOfFlangeWidth = Math.Asin(flangeType.Width / 2 / distanceBetweenMembers); // In radians

        if (double.IsNaN(angleOfFlangeWidth))
        {
            angleOfFlangeWidth = Math.PI / 2;
        }

        var closestPoint = flangeMember.AnalyticalAxis.ClosestPointTo(webMember.AnalyticalAxis);
        var flangeMemberDir = flangeMember.AnalyticalAxis.DirectionAtPoint(closestPoint);
        var rotatedNormal1 = vecBetweenMembers.Rotate(flangeMemberDir, angleOfFlangeWidth);
        var rotatedNormal2 = vecBetweenMembers.Rotate(flangeMemberDir, -angleOfFlangeWidth);
        var normals = new List<Triple> { rotatedNormal1, rotatedNormal2 };
        if (faceOut)
        {
            normals = normals.Select(v => v.Reverse()).ToList();
        }
        return normals;
    }

    /// <summary>
    /// Web normals start from the web-to-flange direction and turn about the web axis by acos(half
    /// flange width / distance), the complement of the flange angle, about 73.5 degrees with the
    /// numbers above. NaN falls back to 0, and each rotation is returned with its reverse, giving
    /// four.
    /// </summary>
    private List<Triple> GetValidWebMemberNormals(Member flangeMember, Member webMember, IMemberType flangeType, double planarityTolerance)
    {
        var distanceBetweenMembers = GetDistanceBetweenMembers(webMember, flangeMember, planarityTolerance);
        var vecBetweenMembers = GetVectorBetweenMembers(webMember, flangeMember, planarityTolerance).Normalized();
        var angleOfFlangeWidth = Math.Acos(flangeType.Width / 2 / distanceBetweenMembers); // In radians

        if (double.IsNaN(angleOfFlangeWidth))
        {
            angleOfFlangeWidth = 0;
        }

        var closestPoint = webMember.AnalyticalAxis.ClosestPointTo(flangeMember.AnalyticalAxis);
        var webMemberDir = webMember.AnalyticalAxis.DirectionAtPoint(closestPoint);
        var rotatedNormal1 = vecBetweenMembers.Rotate(webMemberDir, angleOfFlangeWidth);
        var rotatedNormal2 = vecBetweenMembers.Rotate(webMemberDir, -angleOfFlangeWidth);
        return new List<Triple> { rotatedNormal1, rotatedNormal2, rotatedNormal1.Reverse(), rotatedNormal2.Reverse() };
    }

    /// <summary>
    /// An assigned type is converted with as, so a non-stud type gives a one-item list holding
    /// null; with no type, every stud type in the structure is a candidate.
    /// </summary>
    private List<StudMemberType> GetMemberTypesToConsider(Member member)
    {
        if (member.MemberType is not null)
        {
            return new() { member.MemberType as StudMemberType };
        }

        return member.Structure.MemberTypes.Where(mt => mt is StudMemberType).Select( mt => mt as StudMemberType).ToList();
    }

    /// <summary>
    /// Picks the pair of parallel segments nearest each other; throws when GetParallelSegments
    /// finds none, so callers never see an empty result.
    /// </summary>
    private Tuple<Line, Line> GetClosestParallelAxisSegments(Member member1, Member member2, double angularTolerance)
    {
        var parallelSegments = GetParallelSegments(member1, member2, angularTolerance);
        if (!parallelSegments.Any())
        {
            throw new Exception("No parallel axis segments found to connect with parallel strongback connection type");
        }

        return parallelSegments.OrderBy(p => p.Item1.DistanceTo(p.Item2)).First();
    }

    /// <summary>
    /// Expected axis spacing with the flange facing in: web offset plus half the flange height in
    /// one direction, half the flange width in the other, combined by Pythagoras. Example: offset
    /// 1, height 3.5, width 1.625 gives sqrt(2.75^2 + 0.8125^2) = 2.8675.
    /// </summary>
    private double GetIntersectionDistance_FaceIn(StudMemberType webMemberType, StudMemberType flangeMemberType)
    {
        var webOffset = (webMemberType.StudMachine.GetOperation("Web") as WebThreePunch).Offset;
        var flangeMemberHeight = flangeMemberType.Height;
        var flangeMemberWidth = flangeMemberType.Width;

        return Math.Sqrt(Math.Pow(webOffset + flangeMemberHeight / 2, 2) + Math.Pow(flangeMemberWidth / 2, 2));
    }

    /// <summary>
    /// Face out subtracts half the flange height from the web offset instead; the same example
    /// gives sqrt(0.75^2 + 0.8125^2) = 1.1057. Squaring removes the sign, so an offset below half
    /// the height gives the same result as one above.
    /// </summary>
    private double GetIntersectionDistance_FaceOut(StudMemberType webMemberType, StudMemberType flangeMemberType)
    {
        var webOffset = (webMemberType.StudMachine.GetOperation("Web") as WebThreePunch).Offset;
        var flangeMemberHeight = flangeMemberType.Height;
        var flangeMemberWidth = flangeMemberType.Width;

        return Math.Sqrt(Math.Pow(webOffset - flangeMemberHeight / 2, 2) + Math.Pow(flangeMemberWidth / 2, 2));
    }

    /// <summary>
    /// Only the hole spacing is scaled; the seam length comes from member heights in
    /// ComputeMemberOperations.
    /// </summary>
    public override void Scale(double factor)
    {
        AlignmentHoleSpacing *= factor;
    }
}
