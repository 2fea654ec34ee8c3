/*
 * Builds machining for two studs joined by dimples in one plane. A priority decision picks which
 * stud keeps its section and which gets a lip cut or notch. It weighs member priority, whether a
 * stud ends at the joint, which side it meets and R sections. ComputeMemberOperations turns the
 * intersection, the angle between normals and the dimple heights into positions along each stud
 * for dimple, end truss, lip cut, notch and swage operations from that stud's machine.
 * GetAxisAdjustment uses the same priority to size the move of a stud end. CanConnect and the
 * valid type and normal queries restrict pairs to equal widths, non-parallel axes and normals
 * lying in the connection plane.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Projects;
using RenraNex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections
{
    [Serializable]
    [JsonDerivedType(typeof(StudDimpleConnectionType), "RenraNex.Connections.StudDimpleConnectionType")]
    public class StudDimpleConnectionType : ConnectionType
    {
        protected override HashSet<Type> ValidMemberTypeTypes => new HashSet<Type>() { typeof(StudMemberType) };

        public override string Name { get; set; } = "Stud Dimple Connection";

        /// <summary>
        /// When true, IsHigherPriority lets the end-and-side rules and R sections override the
        /// numeric priority comparison.
        /// </summary>
        public bool OverridePriority { get; set; } = true;

        /// <summary>
        /// When a single notch is placed, this is subtracted from the start and added to the end of
        /// the notch range. It is also passed to the range-splitting helper.
        /// </summary>
        public double NotchSlop { get; set; } = 0.125;

        public double LipCutSlop { get; set; } = 0.25;

        /// <summary>
        /// Added to every non-perpendicular axis adjustment, and scaled by Scale along with the two
        /// slops.
        /// </summary>
        public double DimpleExtension { get; set; } = .50;

        [JsonConstructor]
        public StudDimpleConnectionType()
        {

        }

        /// <summary>
        /// True when either end of the member's analytical axis is strictly within
        /// IntersectionTolerance of the intersection, meaning the member stops at the joint instead
        /// of passing through it.
        /// </summary>
        private bool IsTerminal(Members.Member member, Members.Member otherMember, Connection connection)
        {
            Triple intersection = connection.IntersectionPoint;

            // default intersection to not terminal
            bool terminal = false;

            // if the start point of the member is terminal
            if (member.AnalyticalAxis.Start.DistanceTo(intersection) < connection.IntersectionTolerance)
            {
                terminal = true;
            }

            // if the end point of the member is terminal
            if (member.AnalyticalAxis.End.DistanceTo(intersection) < connection.IntersectionTolerance)
            {
                terminal = true;
            }

            return terminal;
        }

        /// <summary>
        /// Unit axis direction at the intersection, flipped when the axis end sits there, so a
        /// member ending at the joint gets the same sense whichever of its ends connects.
        /// </summary>
        private Triple GetForwardAxis(Members.Member member, Connection connection)
        {
            var intersection = connection.IntersectionPoint;
            var forward = member.AnalyticalAxis.DirectionAtPoint(intersection).Normalized();
            if (member.AnalyticalAxis.End.DistanceTo(intersection) < connection.IntersectionTolerance)
            {
                forward = forward.Reverse();
            }
            return forward;
        }

        /// <summary>
        /// Hard side here means the member's forward direction points against the other member's
        /// normal, giving a negative dot product. This needs the other member's Normal to be set.
        /// </summary>
        private bool ConnectsOnHardSide(Members.Member member, Members.Member otherMember, Connection connection)
        {
            var memberForward = GetForwardAxis(member, connection);
            return memberForward.Dot(otherMember.Normal) < 0;
        }

        public bool IsHigherPriority(Members.Member member, Members.Member otherMember, Connection connection)
        {
            var memberIsTerminal = IsTerminal(member, otherMember, connection);
            var memberConnectsOnHardSide = ConnectsOnHardSide(member, otherMember, connection);

            var otherIsTerminal = IsTerminal(otherMember, member, connection);
            var otherConnectsOnHardSide = ConnectsOnHardSide(otherMember, member, connection);

            // Numeric priority decides first. On a tie, a member that ends at the joint beats one
            // that runs through it. If both or neither end there, the larger GetHashCode wins, and
            // equal hash codes favour member.
            var memberIsHigherPriority = member.Priority > otherMember.Priority;
            if (member.Priority == otherMember.Priority)
            {
                if (memberIsTerminal == otherIsTerminal)
                {
                    memberIsHigherPriority = member.GetHashCode() >= otherMember.GetHashCode();
                }
                else
                {
                    memberIsHigherPriority = memberIsTerminal;
                }
            }

            if (OverridePriority)
            {
                // A member ending at the joint against a through member wins when it does not meet
                // on the hard side, so priorities 1 versus 5 still yield true for it. The mirrored
                // check makes a through member lose to such a terminal partner.
                bool memberConFirstCheck = memberIsTerminal && !otherIsTerminal && !memberConnectsOnHardSide;
                bool memberConSecondCheck = !memberIsTerminal && otherIsTerminal && !otherConnectsOnHardSide;

                if (memberConFirstCheck)
                {
                    memberIsHigherPriority = true;
                }
                else if (memberConSecondCheck)
                {
                    memberIsHigherPriority = false;
                }

                // The R section rules run last and so override every earlier result. Both member
                // types are cast to StudMemberType here.
                var memberStudType = (member.MemberType as StudMemberType);
                var otherStudType = (otherMember.MemberType as StudMemberType);

                // an R section member takes priority over a non-R one
                if (memberStudType.Section == StudSection.R && otherStudType.Section != StudSection.R)
                {
                    memberIsHigherPriority = true;
                }

                // a non-R member yields to an R section member
                if (memberStudType.Section != StudSection.R && otherStudType.Section == StudSection.R)
                {
                    memberIsHigherPriority = false;
                }
            }
            return memberIsHigherPriority;
        }

        public override Dictionary<Members.Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            Dictionary<Members.Member, List<IOperation>> memberOperationDict = new Dictionary<Members.Member, List<IOperation>>();

            // get the members in the connection
            List<Members.Member> members = connection.Members;

            // get 2 members
            int membersToComputeFor = 2;

            // get the intersection and angle at which the members connect
            var intersection = connection.IntersectionPoint;
            // Angle between the two normals in radians, used unfolded in the sine and tangent
            // formulas below. At 90 degrees Math.Tan is huge, so the terms divided by it become
            // negligible.
            double angle = members[0].Normal.AngleWith(members[1].Normal, true);

            // for each member
            for (int i = 0; i < membersToComputeFor; i++)
            {
                // initialize the operations of the member
                List<IOperation> machineOps = new List<IOperation>();

                // get the member and the other member
                Members.Member member = members[i];
                // With two members, i=0 pairs members[0] with members[1] and i=1 pairs them the
                // other way, so each stud is computed against its partner. Any further members get
                // no entry.
                Members.Member otherMember = members[(i + 1) % membersToComputeFor];

                // get the stud types of the members
                var memberStudType = (member.MemberType as StudMemberType);
                var otherStudType = (otherMember.MemberType as StudMemberType);

                // The null-conditional lookups leave every operation null when the stud has no
                // machine, and each operation block below is skipped when its operation is null.
                var dimple = memberStudType.StudMachine?.GetOperation("Dimple") as DimplePunch;
                var endTruss = memberStudType.StudMachine?.GetOperation("EndTruss") as EndTrussPunch;
                var lipCut = memberStudType.StudMachine?.GetOperation("LipCut") as LipCutPunch;
                var notch = memberStudType.StudMachine?.GetOperation("Notch") as NotchPunch;
                var swage = memberStudType.StudMachine?.GetOperation("Swage") as SwageOperation;

                // The arguments are swapped on purpose. memberIsTerminal and
                // memberConnectsOnHardSide describe the other member ending at the joint and its
                // side, while the other* pair describes this member. The lip cut and notch tests
                // read them in that sense.
                bool memberIsTerminal = IsTerminal(otherMember, member, connection);
                bool memberConnectsOnHardSide = ConnectsOnHardSide(otherMember, member, connection);

                bool otherIsTerminal = IsTerminal(member, otherMember, connection);
                bool otherConnectsOnHardSide = ConnectsOnHardSide(member, otherMember, connection);

                var memberIsHigherPriority = IsHigherPriority(member, otherMember, connection);

                var memberHeight = memberStudType.Height;
                var otherHeight = otherStudType.Height;

                // Uses the type's DimpleHeight when it has a machine, otherwise half the stud
                // height.
                var memberDimpleOffset = memberStudType.Machine != null ? memberStudType.DimpleHeight : memberStudType.Height / 2;
                var otherDimpleOffset = otherStudType.Machine != null ? otherStudType.DimpleHeight : otherStudType.Height / 2;

                // These are offsets along each normal from the intersection to the base point. At
                // a right angle sine is 1 and the tangent term is near zero, so the offsets equal
                // the dimple offsets: with 1.75 and 1.75, the base point sits 1.75 along each
                // normal.
                var memberBasePointOffset = (memberDimpleOffset / Math.Sin(angle) - otherDimpleOffset / Math.Tan(angle)) / Math.Sin(angle);
                var otherBasePointOffset = (otherDimpleOffset / Math.Sin(angle) - memberDimpleOffset / Math.Tan(angle)) / Math.Sin(angle);

                var basePointOffset = member.Normal * memberBasePointOffset + otherMember.Normal * otherBasePointOffset;

                var basePoint = intersection + basePointOffset;

                // The base point is projected onto this member's axis as a distance from its
                // start. The dimple and the swage are both placed at this position.
                double dimpleParam = member.Axis.ParameterAtPoint(basePoint) * member.Axis.Length;

                if (dimple != null)
                {
                    StudOperation mop = new StudOperation(dimple, dimpleParam);
                    machineOps.Add(mop);
                }

                // End truss is added only when the normals are not at a right angle within the
                // project's AngularTolerance. It also needs an axis end within tolerance of the
                // intersection: position 0 for the start, member.Length for the end, and nothing
                // for a through member.
                if (endTruss != null && Math.Abs((Math.PI / 2) - angle) > RenraNexProject.ActiveProject.AngularTolerance)
                {
                    var otherPriority = otherMember.Priority;
                    var thisPriority = member.Priority;

                    if (member.AnalyticalAxis.Start.DistanceTo(intersection) < connection.IntersectionTolerance)
                    {
                        StudOperation mop = new StudOperation(endTruss, 0);
                        machineOps.Add(mop);
                    }
                    else if (member.AnalyticalAxis.End.DistanceTo(intersection) < connection.IntersectionTolerance)
                    {
                        StudOperation mop = new StudOperation(endTruss, member.Length);
                        machineOps.Add(mop);
                    }
                }

                if (lipCut != null)
                {
                    // Adding basePointOffset a second time moves from the base point to the other member's
                    // dimple point. The lip cut spans from there to lipCutPoint.
                    var otherDimplePoint = basePoint + basePointOffset;
                    // Run of the cut, memberHeight/(sin·tan). At 60 degrees with height 3.5 this
                    // is 3.5/(0.866·1.732) ≈ 2.33, and lipOffset becomes 2.33·0.5 + 3.5 ≈ 4.67. At
                    // 90 degrees it falls to near zero.
                    var notchLength = memberHeight / (Math.Sin(angle) * Math.Tan(angle));
                    var lipOffset = notchLength * Math.Cos(angle) + memberHeight;

                    var lipCutPoint = intersection + member.Normal * lipOffset + otherMember.Normal * notchLength * -1;

                    var dimpleParam2 = member.Axis.ParameterAtPoint(otherDimplePoint) * member.Axis.Length;
                    var lipCutParam = member.Axis.ParameterAtPoint(lipCutPoint) * member.Axis.Length;

                    // Both ends of the cut range are clamped to 0..member.Length before any
                    // placement.
                    dimpleParam2 = Math.Min(Math.Max(dimpleParam2, 0), member.Length);
                    lipCutParam = Math.Min(Math.Max(lipCutParam, 0), member.Length);

                    // lip cut
                    if (!memberIsHigherPriority)
                    {
                        // Only the lower-priority member gets a lip cut, and only when it is a C
                        // section. It is skipped when the other member ends at the joint on its
                        // hard side.
                        if (memberStudType.Section == StudSection.C)
                        {
                            if (!memberIsTerminal || !memberConnectsOnHardSide)
                            {
                                var lipCutLength = lipCut.Length;
                                var lipCutSlop = LipCutSlop;
                                // The helper gets the range, the slop, the tool length and a tenth
                                // of the tool length. Any returned position outside the axis
                                // length is dropped.
                                var locations = Utility.Utility.GetOperationLocationsForRange(dimpleParam2, lipCutParam, lipCutSlop, lipCutLength, lipCutLength * 0.1);
                                locations = locations.Where(l => l >= 0 && l <= member.Axis.Length).ToArray();

                                // if the operation will fit without staggering it
                                if (locations.Length <= 1)
                                {
                                    // With zero or one surviving position, a single cut is placed
                                    // instead. The range widened by the slop decides whether it
                                    // hugs the start, hugs the end or sits at the midpoint. For
                                    // example, params 0.5 and 2 with slop 0.25 give 0.25..2.25,
                                    // which reaches neither end of a 10-long axis, so the cut goes
                                    // at 1.25.
                                    var closest = Math.Min(dimpleParam2 - lipCutSlop, lipCutParam + lipCutSlop);
                                    var furthest = Math.Max(dimpleParam2 - lipCutSlop, lipCutParam + lipCutSlop);

                                    if (closest <= 0)
                                    {
                                        // place the operation starting at the 0 point
                                        var loc = Math.Max(0, furthest - lipCutLength / 2);
                                        StudOperation mop = new StudOperation(lipCut, loc);
                                        machineOps.Add(mop);
                                    }
                                    else if (furthest >= member.Axis.Length)
                                    {
                                        // place the operation ending at the length of the stud
                                        var loc = Math.Min(member.Axis.Length, closest + lipCutLength / 2);
                                        StudOperation mop = new StudOperation(lipCut, loc);
                                        machineOps.Add(mop);
                                    }
                                    else
                                    {
                                        // place the operation in the middle
                                        var loc = (dimpleParam2 + lipCutParam) / 2;
                                        loc = Math.Min(member.Axis.Length, loc);
                                        loc = Math.Max(0, loc);
                                        StudOperation mop = new StudOperation(lipCut, loc);
                                        machineOps.Add(mop);
                                    }
                                }
                                else if (locations.Length > 0)
                                {
                                    // Two or more positions mean a staggered cut, with one lip cut
                                    // at each position.
                                    foreach (var loc in locations)
                                    {
                                        StudOperation mop = new StudOperation(lipCut, loc);
                                        machineOps.Add(mop);
                                    }
                                }
                            }
                        }
                    }
                }

                if (notch != null)
                {
                    // The notch range starts at the intersection itself, not at a dimple point,
                    // and its run uses the other member's height instead of this member's.
                    var otherDimplePoint = intersection;
                    var notchLength = otherHeight / (Math.Sin(angle) * Math.Tan(angle));
                    var liftOff = notchLength * Math.Cos(angle) + otherHeight;

                    // The notch end point lies back along this member's normal by the run and out
                    // along the other member's normal by the lift-off.
                    var lipCutPoint = intersection + member.Normal * notchLength * -1 + otherMember.Normal * liftOff;

                    var dimpleParam2 = member.Axis.ParameterAtPoint(otherDimplePoint) * member.Axis.Length;
                    var notchParam = member.Axis.ParameterAtPoint(lipCutPoint) * member.Axis.Length;

                    dimpleParam2 = Math.Min(Math.Max(dimpleParam2, 0), member.Length);
                    notchParam = Math.Min(Math.Max(notchParam, 0), member.Length);

                    // notch
                    if (!memberIsHigherPriority && (!memberIsTerminal || memberConnectsOnHardSide))
                    {
                        // The notch goes to the lower-priority member of any section. It is
                        // skipped only when the other member ends at the joint on its soft side,
                        // the opposite side test to the lip cut. So for a terminal partner exactly
                        // one of the two applies, and for a through partner both may.
                        var notchOpLength = notch.Length;
                        var notchSlop = NotchSlop;
                        var locations = Utility.Utility.GetOperationLocationsForRange(dimpleParam2, notchParam, notchSlop, notchOpLength, notchOpLength * 0.1);
                        locations = locations.Where(l => l >= 0 && l <= member.Axis.Length).ToArray();

                        // if the operation will fit without staggering it
                        if (locations.Length <= 1)
                        {
                            // Same single-placement rule as the lip cut, using NotchSlop and the
                            // notch tool length.
                            var closest = Math.Min(dimpleParam2 - notchSlop, notchParam + notchSlop);
                            var furthest = Math.Max(dimpleParam2 - notchSlop, notchParam + notchSlop);

                            if (closest <= 0)
                            {
                                // place the operation starting at the 0 point
                                var loc = Math.Max(0, furthest - notchOpLength / 2);
                                StudOperation mop = new StudOperation(notch, loc);
                                machineOps.Add(mop);
                            }
                            else if (furthest >= member.Axis.Length)
                            {
                                // place the operation ending at the length of the stud
                                var loc = Math.Min(member.Axis.Length, closest + notchOpLength / 2);
                                StudOperation mop = new StudOperation(notch, loc);
                                machineOps.Add(mop);
                            }
                            else
                            {
                                // place the operation in the middle
                                var loc = (dimpleParam2 + notchParam) / 2;
                                loc = Math.Min(member.Axis.Length, loc);
                                loc = Math.Max(0, loc);
                                StudOperation mop = new StudOperation(notch, loc);
                                machineOps.Add(mop);
                            }
                        }
                        else if (locations.Length > 0)
                        {
                            foreach (var loc in locations)
                            {
                                StudOperation mop = new StudOperation(notch, loc);
                                machineOps.Add(mop);
                            }
                        }
                    }
                }

                if (swage != null)
                {
                    // Swage goes only on the higher-priority member, never on an R section, and is
                    // placed at the dimple position.
                    if (memberIsHigherPriority && memberStudType.Section != StudSection.R)
                    {
                        StudOperation mop = new StudOperation(swage, dimpleParam);
                        machineOps.Add(mop);
                    }
                }

                memberOperationDict[member] = machineOps;
            }

            return memberOperationDict;
        }

        public override bool ShouldAdjustAxisPoint(Connection connection, Members.Member member, bool startPoint)
        {
            var memberPoint = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
            var otherMember = connection.GetOtherMember(member);

            var intersectionPoints = member.AnalyticalAxis.IntersectWith(otherMember.AnalyticalAxis);
            foreach (var ip in intersectionPoints)
            {
                if (memberPoint.DistanceTo(ip) <= connection.IntersectionTolerance)
                {
                    return true;
                }
            }

            return false;
        }

        public override double GetAxisAdjustment(Connection connection, Members.Member member, bool startPoint)
        {
            // memberForward is the axis direction at the joint, reversed when the end point is
            // being adjusted.
            var forward = member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).Normalized();
            var memberForward = startPoint ? forward : forward.Reverse();

            var memberMachinePoint = startPoint ? member.Axis.Start : member.Axis.End;
            var intersectionPoint = connection.IntersectionPoint;

            var memberStudType = (member.MemberType as StudMemberType);

            var memberHeight = memberStudType.Height;
            var memberDimpleHeight = memberStudType.DimpleHeight;

            var otherMember = connection.GetOtherMember(member);
            var otherStudType = (otherMember.MemberType as StudMemberType);

            var otherHeight = otherStudType.Height;
            var otherThickness = otherStudType.MaterialThickness;
            var otherDimpleHeight = otherStudType.DimpleHeight;

            // Axis angle in radians, folded into 0..π/2 so that acute and obtuse crossings use the
            // same formulas.
            var angle = member.AnalyticalAxis.DirectionAtPoint(intersectionPoint).AngleWith(otherMember.AnalyticalAxis.DirectionAtPoint(intersectionPoint), true);
            angle = Math.Min(angle, Math.PI - angle);

            bool memberIsHigherPriority = IsHigherPriority(member, otherMember, connection);

            // if the members are perpendicular
            if (Math.Abs((Math.PI / 2) - angle) < RenraNexProject.ActiveProject.AngularTolerance)
            {
                // if the member is lower in priority
                if (!memberIsHigherPriority)
                {
                    // adjust the member for chamfered end
                    if (memberForward.Dot(otherMember.Normal) > 0)
                    {
                        // At a right angle the lower-priority member gets 0 when its forward
                        // direction leans along the other member's normal, otherwise the full
                        // other height.
                        return 0;
                    }
                    else
                    {
                        return otherHeight;
                    }
                }
                else
                {
                    // adjust the member to account for the notch
                    if (memberForward.Dot(otherMember.Normal) > 0)
                    {
                        // At a right angle the higher-priority member gets minus the other
                        // member's thickness, or height minus thickness on the other side, for
                        // example 3.5 - 0.05 = 3.45.
                        return -1 * otherThickness;
                    }
                    else
                    {
                        return (otherHeight - otherThickness);
                    }
                }
            }

            // the case where the members are not perpendicular

            var xExtention = memberHeight / Math.Tan(angle);
            // Worked at 60 degrees with height 3.5 and both dimple heights 1.75: xExtention ≈ 2.02
            // and memDimPart ≈ 2.02 - 1.01 = 1.01.
            var memDimPart = otherDimpleHeight / Math.Sin(angle) - memberDimpleHeight / Math.Tan(angle);

            bool memConAngleLessThan90 = otherMember.Normal.Dot(member.Normal) > 0;
            bool mem2ConAngleLessThan90 = otherMember.Normal.Dot(memberForward) > 0;

            // If the normals are within 90 degrees of each other, only the dimple part is used,
            // otherwise xExtention is added, giving 1.01 or 3.03 in the example. The sign flips
            // when the forward direction points along the other member's normal.
            var axisAdjustment = memConAngleLessThan90 ? memDimPart : memDimPart + xExtention;
            axisAdjustment = mem2ConAngleLessThan90 ? -1 * axisAdjustment : axisAdjustment;

            var dimpleExtension = DimpleExtension;
            if (angle < 0)
            {
                dimpleExtension = .4;
            }
            // DimpleExtension, default 0.5, is added in every non-perpendicular case, so the
            // example ends at 1.51 or 3.53.
            axisAdjustment += dimpleExtension;
            return axisAdjustment;
        }

        /// <summary>
        /// Filters to this connection's allowed types and, once the other member has a type, to
        /// those of equal Width, matching the width rule in CanConnect.
        /// </summary>
        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Members.Member member)
        {
            var otherMember = connection.GetOtherMember(member);

            var memberTypes = member.Structure.MemberTypes
                .Where(mt => IsValidConnectionTypeFor(mt));

            if (otherMember.MemberType != null)
                return memberTypes.Where(mt => mt.Width == otherMember.MemberType.Width).ToList();

            return memberTypes.ToList();
        }
        /// <summary>
        /// Crossing the plane normal with the member's axis gives the direction in the connection
        /// plane perpendicular to the axis, and both signs are offered.
        /// </summary>
        public override List<Triple> GetValidNormalsFor(Connection connection, Members.Member member)
        {
            // get the normal to the intersection
            var normal = connection.GetPlanarConnectionNormal();

            // get the cross with the axis to determin applicable normals
            var validNormals = normal.Cross(member.Axis.DirectionAtPoint(connection.IntersectionPoint)).Normalized();
            return new List<Triple>() { validNormals, validNormals.Reverse() };
        }

        public override bool CanConnect(IEnumerable<Members.Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
                return false;

            // cannot connect members of different widths
            for (int i = 0; i < members.Count(); i++)
            {
                // Each member is paired with the next one cyclically. Any two typed members with
                // different Width refuse the connection, and their types are cast to
                // StudMemberType.
                var member = members.ElementAt(i);
                var otherMember = members.ElementAt((i + 1) % members.Count());

                if (member.MemberType != null && otherMember.MemberType != null)
                {
                    var memberStudType = (member.MemberType as StudMemberType);
                    var otherStudType = (otherMember.MemberType as StudMemberType);

                    if (memberStudType.Width != otherStudType.Width)
                        return false;
                }
            }

            var memb1 = members.ElementAt(0);
            var memb2 = members.ElementAt(1);

            // Pairs that AreParallel reports as parallel under planarityTolerance are refused
            // before the axis angle test.
            if (AreParallel(memb1, memb2, planarityTolerance))
                return false;

            // can't connect studs whose axes are parallel to each other
            for (int i = 0; i < members.Count(); i++)
            {
                var member = members.ElementAt(i);
                var otherMember = members.ElementAt((i + 1) % members.Count());

                // The axis directions are taken at each axis's closest point to the other, and the
                // angle between them is in degrees. Within AngularTolerance of 0 or 180, the studs
                // are refused.
                double angle = member.AnalyticalAxis.DirectionAtPoint(member.AnalyticalAxis.ClosestPointTo(otherMember.AnalyticalAxis)).Normalized()
                    .AngleWith(otherMember.AnalyticalAxis.DirectionAtPoint(otherMember.AnalyticalAxis.ClosestPointTo(member.AnalyticalAxis)).Normalized(), false);

                if (Math.Abs(angle) < RenraNexProject.ActiveProject.AngularTolerance || Math.Abs(angle - 180) < RenraNexProject.ActiveProject.AngularTolerance)
                {
                    return false;
                }
            }

            foreach (var otherMember in members)
            {
                // discard analytical members because they dont define a plane
                if (otherMember.Normal == null)
                    continue;

                // test planarity
                var intersectionNormalAngle = Connection.GetPlanarConnectionNormal(members.ElementAt(0), members.ElementAt(1)).AngleWith(otherMember.Normal, false);
                // Unlike the rib-stud web connection, each stud normal must lie in the connection
                // plane, within planarityTolerance of 90 degrees to the plane normal. For example,
                // 85 degrees fails with a tolerance of 2.
                if (Math.Abs(90 - intersectionNormalAngle) > planarityTolerance)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Scales the three length settings by factor and leaves OverridePriority unchanged.
        /// </summary>
        public override void Scale(double factor)
        {
            NotchSlop *= factor;
            DimpleExtension *= factor;
            LipCutSlop *= factor;
        }
    }
}
