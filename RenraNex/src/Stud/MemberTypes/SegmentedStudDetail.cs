/*
 * Adds joint geometry and punch operations to stud members whose axis has two or more segments.
 * GenerateDetail runs AdjustAxis first. AdjustAxis sets matching end and start extensions on each
 * pair of neighbouring segments and then re-parameterizes the member. Only after that does
 * GenerateMemberOperations run, reading each joint's parameter from the segment domains. Both
 * passes classify every joint the same way. A bend toward the first segment's normal uses Height
 * and track-style punches; any other turn uses Width and end-truss plus flange-fastening punches.
 * AllowSlightlySegmented adds a third layout for side turns shallower than the dimple-derived
 * minimum angle.
 */
using RenraNex.Members;
using RenraNex.Members.DetailGenerators;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.MemberTypes
{
    /// <summary>
    /// The JsonDerivedType discriminator is the full type name, so moving or renaming the class
    /// changes what serialized data must contain to load it.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(SegmentedStudDetail), "RenraNex.Stud.MemberTypes.SegmentedStudDetail")]
    public class SegmentedStudDetail : MemberDetail
    {
        /// <summary>
        /// When true, side-turning joints with an angle below GetMinBendWithDimples get a negated
        /// axis extension and the slightly-segmented punch layout. AdjustAxis and
        /// GenerateMemberOperations test the same condition, so a joint gets both or neither.
        /// </summary>
        public bool AllowSlightlySegmented { get; set; }

        protected override void GenerateDetail(Member member)
        {
            if (member.Axis.Segments.Count < 2) return;     // An axis with < 2 segments can't have joints

            // Members of any other type are left untouched, since every later step reads the
            // stud's Width, Height and StudMachine.
            if (member.MemberType is not StudMemberType memberType) return;

            AdjustAxis(member, memberType);

            GenerateMemberOperations(member, memberType);
        }

        private void AdjustAxis(Member member, StudMemberType memberType)
        {
            for (int i = 0; i < member.Axis.Segments.Count - 1; i++)
            {
                var segment1 = member.Axis.Segments[i];
                var segment2 = member.Axis.Segments[i + 1];

                // The angle between the two directions, used in radians by Math.Tan below: a
                // straight continuation gives 0 and a right-angle corner gives π/2.
                var jointAngle = segment1.Direction.AngleTo(segment2.Direction);

                // Adjust axis to reflect bends
                double extension;
                if (SegmentNormalsAreInPlane(segment1, segment2))
                {
                    // Half the section height times the tangent of half the angle: Height 4 and a
                    // 90° bend give 2 × tan(45°) = 2 on each side of the joint.
                    extension = (memberType.Height / 2) * Math.Tan(jointAngle / 2);
                    var turnsUp = JointTurnsUp(segment1, segment2);
                    // Scales for where the axis sits on the height. Middle keeps the value, Top
                    // doubles it when the joint turns up and zeroes it otherwise, Bottom zeroes
                    // it, and any other value keeps it.
                    extension *= member.YJustification switch
                    {
                        YJustification.Middle => 1,
                        YJustification.Top when !turnsUp => 0,
                        YJustification.Top => 2,
                        YJustification.Bottom => 0,
                        _ => 1
                    };

                    // The same value goes on the end of one segment and the start of the next, so
                    // the joint stays symmetric.
                    segment1.SetEndExtension(extension);
                    segment2.SetStartExtension(extension);
                }
                else
                {
                    // Same formula on the width: Width 3.5 and a 90° bend give 1.75.
                    extension = (memberType.Width / 2) * Math.Tan(jointAngle / 2);
                    var turnsRight = JointTurnsRight(segment1, segment2);
                    // Left justification gives 0 on a right turn and double on a left turn, Right
                    // is the mirror image, and Center or any other value keeps the plain value.
                    extension = member.XJustification switch
                    {
                        XJustification.Left when turnsRight => 0,
                        XJustification.Left => extension * 2,
                        XJustification.Right when !turnsRight => 0,
                        XJustification.Right => extension * 2,
                        XJustification.Center => extension,
                        _ => extension
                    };

                    // For shallow side turns the extension is negated, so the segments are
                    // shortened at the joint by that amount instead of lengthened.
                    if (AllowSlightlySegmented && jointAngle < GetMinBendWithDimples(memberType))
                    {
                        extension *= -1;
                    }

                    segment1.SetEndExtension(extension);
                    segment2.SetStartExtension(extension);
                }
            }

            // Called once after all joints are extended; GenerateMemberOperations reads joint
            // parameters from segment domains after this call.
            member.UpdateParameterization();
        }

        /// <summary>
        /// Looks up operation types by name on the stud machine; any of them is null when the
        /// machine lacks that operation. The left and right flange types are resolved once, then
        /// mapped per joint to inside and outside by turn direction. Every joint appends its
        /// punches to member.Operations.
        /// </summary>
        private void GenerateMemberOperations(Member member, StudMemberType memberType)
        {
            var endTrussOpType = memberType.StudMachine.GetOperation("EndTruss");
            var lipCutOpType = memberType.StudMachine.GetOperation("LipCut");

            var flangeOpType = memberType.StudMachine.GetOperation("FlangeSlot");
            var flangeHoleOpType = memberType.StudMachine.GetOperation("FlangeHole");

            IMachine1dPunchType leftFlangeType;
            IMachine1dPunchType rightFlangeType;
            GetLeftRightFlangeFasteningOperationTypes(memberType, out leftFlangeType, out rightFlangeType);

            for (var i = 0; i < member.Axis.Segments.Count - 1; i++)
            {
                var segment1 = member.Axis.Segments[i];
                var segment2 = member.Axis.Segments[i + 1];

                var jointAngle = segment1.Direction.AngleTo(segment2.Direction);
                // Offsets added to this value are distances divided by member.Length, so it is
                // used as a fraction of the member's length.
                var jointParameter = member.Axis.Segments[i].Domain.End;

                if (SegmentNormalsAreInPlane(segment1, segment2))
                {
                    // Prefers FlangeSlot and falls back to FlangeHole; if both are missing, only
                    // the lip cut, if any, is added.
                    var machineType = flangeOpType ?? flangeHoleOpType;
                    var bendyTrackOperations = GenerateBendyTrackOperations(member, jointParameter, machineType, lipCutOpType);

                    member.Operations.AddRange(bendyTrackOperations);
                }
                else
                {
                    IMachine1dPunchType insideFlangeOpType;
                    IMachine1dPunchType outsideFlangeType;
                    // Throws when the pair turns neither left nor right relative to the first
                    // segment's normal.
                    GetInsideOutsideFlangeFasteningOperationTypes(segment1, segment2, leftFlangeType, rightFlangeType,
                        out insideFlangeOpType, out outsideFlangeType);

                    // Uses the same threshold as AdjustAxis, so joints that were shortened there
                    // get the slightly-segmented punches here.
                    if (AllowSlightlySegmented && jointAngle < GetMinBendWithDimples(memberType))
                    {
                        List<IOperation> segmentedOperations = GenerateSlightlySegmentedOperations(member, memberType, jointAngle, jointParameter,
                            endTrussOpType, insideFlangeOpType, outsideFlangeType);

                        member.Operations.AddRange(segmentedOperations);
                    }
                    else
                    {
                        List<IOperation> segmentedOperations = GenerateSegmentedOperations(member, memberType, jointAngle, jointParameter,
                            endTrussOpType, insideFlangeOpType);

                        member.Operations.AddRange(segmentedOperations);
                    }
                }
            }

        }

        /// <summary>
        /// Returns at most two punches, both exactly at the joint: a flange punch and a lip cut,
        /// each added only if its type is not null. The list is empty when both are null.
        /// </summary>
        private static List<IOperation> GenerateBendyTrackOperations(Member member, double jointParameter,
            IMachine1dPunchType flangeOpType, IMachine1dPunchType lipCutOpType)
        {
            var ops = new List<IOperation>();

            if (flangeOpType != null)
                ops.Add(new Machine1dPunch(flangeOpType, jointParameter, OperationSource.Member, member.Id));

            if (lipCutOpType != null)
                ops.Add(new Machine1dPunch(lipCutOpType, jointParameter, OperationSource.Member, member.Id));

            return ops;
        }

        /// <summary>
        /// Places an end-truss punch at the joint and two inside-flange punches at twice the
        /// half-width tangent distance on either side. With Width 3.5, a 90° bend and member length
        /// 100: 1.75 × tan(45°) / 100 = 0.0175, so the punches land at joint ± 0.035, which is 3.5
        /// units along the member each way.
        /// </summary>
        private static List<IOperation> GenerateSegmentedOperations(Member member, StudMemberType memberType,
            double jointAngle, double jointParameter, IMachine1dPunchType endTrussOpType,
            IMachine1dPunchType insideDimpleOpType)
        {
            List<IOperation> operations = new List<IOperation>();
            // Midpoint of member is defined as segment bisection, regardless of angle
            var midParameter = jointParameter;

            // 1/2 of the tangent distance along the axis
            var distToTangentPercentage = (memberType.Width / 2) * Math.Tan(jointAngle / 2) / member.Length;

            operations.Add(new Machine1dPunch(endTrussOpType, midParameter, OperationSource.Member, member.Id));
            operations.Add(new Machine1dPunch(insideDimpleOpType, midParameter - 2 * distToTangentPercentage, OperationSource.Member, member.Id));
            operations.Add(new Machine1dPunch(insideDimpleOpType, midParameter + 2 * distToTangentPercentage, OperationSource.Member, member.Id));

            GetMaxBendWithEndTruss(memberType);
            return operations;
        }
        /// <summary>
        /// Places an optional end truss at the joint, a pair of inside punches and a pair of
        /// outside punches symmetric about it, plus lip cuts for C and R sections. Distances are
        /// fixed inch values converted to project units: inner at 1 in / cos(θ/2), outer at 1.5 in
        /// / cos(θ/2) − Width × tan(θ/2). In inches, with θ = 0.1 rad and Width 3.5, inner ≈ 1.001
        /// and outer ≈ 1.502 − 0.175 = 1.327.
        /// </summary>
        private static List<IOperation> GenerateSlightlySegmentedOperations(Member member, StudMemberType memberType,
            double jointAngle, double jointParameter, IMachine1dPunchType endTrussOpType,
            IMachine1dPunchType insideDimpleOpType, IMachine1dPunchType outsideDimpleOpType)
        {
            var operations = new List<IOperation>();

            if (endTrussOpType != null)
                operations.Add(new Machine1dPunch(endTrussOpType, jointParameter, OperationSource.Member, member.Id));
            // Reads the active project's length unit, so results depend on that project state at
            // generation time.
            var conversionFactorToCurrentLengthUnit = STUDIO.Core.Geometry.Units.LengthUnitHelpers.GetConversionFactor(
                STUDIO.Core.Geometry.Units.LengthUnits.Inch,
                Projects.RenraNexProject.ActiveProject.LengthUnits
                );
            var twoInches = 2 * conversionFactorToCurrentLengthUnit;
            var tan = memberType.Width * Math.Tan(jointAngle / 2);
            var distToOuterDimple = (3 * conversionFactorToCurrentLengthUnit / 2) / Math.Cos(jointAngle / 2) - tan;
            // twoInches / 2 is one inch; dividing by cos(θ/2) makes the distance grow slightly
            // with the angle.
            var distToInnerDimple = (twoInches) / 2 / Math.Cos(jointAngle / 2);

            var distToOuterDimplePercent = distToOuterDimple / member.Length;
            var distToInnerDimplePercent = distToInnerDimple / member.Length;

            // Each pair is skipped as a whole when its type is null.
            if (insideDimpleOpType != null)
            {
                operations.Add(new Machine1dPunch(insideDimpleOpType,
                jointParameter - distToInnerDimplePercent,
                OperationSource.Member,
                member.Id));

                operations.Add(new Machine1dPunch(insideDimpleOpType,
                    jointParameter + distToInnerDimplePercent,
                    OperationSource.Member,
                    member.Id));
            }

            if (outsideDimpleOpType != null)
            {
                operations.Add(new Machine1dPunch(outsideDimpleOpType,
                jointParameter - distToOuterDimplePercent,
                OperationSource.Member,
                member.Id));

                operations.Add(new Machine1dPunch(outsideDimpleOpType,
                    jointParameter + distToOuterDimplePercent,
                    OperationSource.Member,
                    member.Id));
            }

            // Add lipcut operations if machine is C or R (not U)
            if (memberType.Section is StudSection.C or StudSection.R)
                operations.AddRange(GetIntraMemberLipcutOperations(member, memberType, jointParameter, jointAngle));

            return operations;
        }

        /// <summary>
        /// DimpleLeft and DimpleRight are used only when the machine has both. Otherwise both sides
        /// share one fallback, tried in this order: FlangeHole, then the Web punch if it is a
        /// WebThreePunch with PunchOnFlange set, then Dimple, which may itself be null.
        /// </summary>
        private static void GetLeftRightFlangeFasteningOperationTypes(StudMemberType memberType,
            out IMachine1dPunchType leftFlangeType, out IMachine1dPunchType rightFlangeType)
        {
            leftFlangeType = memberType.StudMachine.GetOperation("DimpleLeft");
            rightFlangeType = memberType.StudMachine.GetOperation("DimpleRight");
            var webPunch = memberType.StudMachine.GetOperation("Web") as RenraNex.Stud.Operations.Types.WebThreePunch;

            if (leftFlangeType == null || rightFlangeType == null)
            {
                var flangeHoleType = memberType.StudMachine.GetOperation("FlangeHole");
                if (flangeHoleType != null)
                {
                    leftFlangeType = flangeHoleType;
                    rightFlangeType = flangeHoleType;
                }
                else if (webPunch != null && webPunch.PunchOnFlange)
                {
                    leftFlangeType = webPunch;
                    rightFlangeType = webPunch;
                }
                else
                {
                    var dimpleOpType = memberType.StudMachine.GetOperation("Dimple");
                    leftFlangeType = dimpleOpType;
                    rightFlangeType = dimpleOpType;
                }
            }
        }

        /// <summary>
        /// On a left turn the left flange is inside the bend and the right one outside; a right
        /// turn swaps them.
        /// </summary>
        private static void GetInsideOutsideFlangeFasteningOperationTypes(MemberSegment segment1, MemberSegment segment2,
            IMachine1dPunchType leftFlangeType, IMachine1dPunchType rightFlangeType,
            out IMachine1dPunchType insideFlangeType, out IMachine1dPunchType outsideFlangeType)
        {
            if (JointTurnsLeft(segment1, segment2))
            {
                insideFlangeType = leftFlangeType;
                outsideFlangeType = rightFlangeType;
            }
            else if (JointTurnsRight(segment1, segment2))
            {
                insideFlangeType = rightFlangeType;
                outsideFlangeType = leftFlangeType;
            }
            else
            {
                throw new Exception("Segments are co-linear. Try simplifying the members axis");
            }
        }

        /// <summary>
        /// Fills the range joint ± (half-width tangent + 2 in) with lip-cut punches. Radius 0.5 in,
        /// gap 0.125 in and the punch length are all turned into member-length fractions before the
        /// utility chooses locations. The machine's LipCut operation must be a LipCutPunch;
        /// otherwise the as-cast yields null and reading Length throws.
        /// </summary>
        private static IEnumerable<IOperation> GetIntraMemberLipcutOperations(Member member, StudMemberType memberType, double jointLocation, double jointAngle)
        {
            var conversionFactorToCurrentLengthUnit = STUDIO.Core.Geometry.Units.LengthUnitHelpers.GetConversionFactor(
                STUDIO.Core.Geometry.Units.LengthUnits.Inch,
                Projects.RenraNexProject.ActiveProject.LengthUnits
                );

            var radius = 0.5 * conversionFactorToCurrentLengthUnit / member.Length;
            var gap = 0.125d * conversionFactorToCurrentLengthUnit / member.Length;

            var lipCutOpType = memberType.StudMachine.GetOperation("LipCut") as RenraNex.Stud.Operations.Types.LipCutPunch;
            var length = lipCutOpType.Length / member.Length;

            // The lip cut range extends 2 in past the tangent point on each side of the joint; the
            // values are converted to parameter fractions.
            var distToTangent = (memberType.Width / 2 * Math.Tan(jointAngle / 2) + (2 * conversionFactorToCurrentLengthUnit)) / member.Length;
            var minLocation = jointLocation - distToTangent;
            var maxLocation = jointLocation + distToTangent;

            var operationLocations = Utility.Utility.GetOperationLocationsForRange(minLocation, maxLocation, radius, length, gap);

            // The Select is lazy; the caller's AddRange enumerates it at once.
            return operationLocations.Select(d => new Machine1dPunch(lipCutOpType, d, OperationSource.Member, member.Id));            
        }

        /// <summary>
        /// Notch locations run from twice the half-width tangent before the joint to a quarter of
        /// the end-truss length after it, with 0.125 in used as both radius and gap. When the
        /// utility returns fewer than two locations, one notch is placed at joint − notch length /
        /// 2 + end-truss length / 2. Requires EndTruss and Notch operations of the cast types.
        /// </summary>
        private static IEnumerable<Machine1dPunch> GetIntraMemberNotchOperations(Member member, StudMemberType memberType, double jointLocation, double jointAngle)
        {
            var conversionFactorToCurrentLengthUnit = STUDIO.Core.Geometry.Units.LengthUnitHelpers.GetConversionFactor(
                STUDIO.Core.Geometry.Units.LengthUnits.Inch,
                Projects.RenraNexProject.ActiveProject.LengthUnits
                );

            var radius = conversionFactorToCurrentLengthUnit * 0.125 / member.Length;

            var endTrussOpType = memberType.StudMachine.GetOperation("EndTruss") as RenraNex.Stud.Operations.Types.EndTrussPunch;
            var endTrussLength = endTrussOpType.Length / member.Length;

            var notchOpType = memberType.StudMachine.GetOperation("Notch") as RenraNex.Stud.Operations.Types.NotchPunch;

            var length = notchOpType.Length / member.Length;
            var distToTangent = memberType.Width / 2 * Math.Tan(jointAngle / 2) / member.Length;
            var minLocation = jointLocation - distToTangent * 2;
            var maxLocation = jointLocation + endTrussLength/4;
            var operationLocations = Utility.Utility.GetOperationLocationsForRange(minLocation, maxLocation, radius, length, radius);

            if (operationLocations.Length < 2)
            {
                var location = jointLocation - length / 2 + endTrussLength / 2;
                return new[] { new Machine1dPunch(notchOpType, location, OperationSource.Member, member.Id) };
            }

            return operationLocations.Select(d => new Machine1dPunch(notchOpType, d, OperationSource.Member, member.Id));
        }

        #region Geometry/Parameterization stuff 

        /// <summary>
        /// Smallest side-turn angle in radians: twice the angle whose tangent is dimple radius over
        /// width. Radius 0.25 and Width 3.5 give 2 × atan(0.0714) ≈ 0.143 rad, about 8.2°. Requires
        /// a Dimple operation of type DimplePunch.
        /// </summary>
        private static double GetMinBendWithDimples(StudMemberType memberType)
        {
            var dimpleType = memberType.StudMachine.GetOperation("Dimple") as RenraNex.Stud.Operations.Types.DimplePunch;
            var dimpleRadius = dimpleType.Radius;
            return Math.Atan(dimpleRadius / memberType.Width) * 2;
        }

        /// <summary>
        /// Twice the angle whose tangent is half the end-truss length over width: length 2 and
        /// Width 3.5 give 2 × atan(1/3.5) ≈ 0.557 rad, about 31.9°.
        /// </summary>
        private static double GetMaxBendWithEndTruss(StudMemberType memberType)
        {
            var endTrussType = memberType.StudMachine.GetOperation("EndTruss") as RenraNex.Stud.Operations.Types.EndTrussPunch;
            var endTrussLength = endTrussType.Length / 2;
            return Math.Atan(endTrussLength / memberType.Width) * 2;
        }

        /// <summary>
        /// Projects the cross product of the two directions onto the first segment's normal.
        /// Negative means a right turn, positive a left turn, and zero neither, which is the case
        /// that makes GetInsideOutsideFlangeFasteningOperationTypes throw.
        /// </summary>
        private static bool JointTurnsRight(MemberSegment segment1, MemberSegment segment2)
        {
            var refVector = segment1.Direction.Cross(segment2.Direction);
            return refVector.Dot(segment1.Normal.Normalized()) < 0;
        }

        private static bool JointTurnsLeft(MemberSegment segment1, MemberSegment segment2)
        {
            var refVector = segment1.Direction.Cross(segment2.Direction);
            return refVector.Dot(segment1.Normal.Normalized()) > 0;
        }

        /// <summary>
        /// Up and down are decided by the sign of the second direction along the first segment's
        /// normal.
        /// </summary>
        private static bool JointTurnsDown(MemberSegment segment1, MemberSegment segment2)
        {
            var refVector = segment2.Direction.Normalized();
            return refVector.Dot(segment1.Normal.Normalized()) < 0;
        }

        private static bool JointTurnsUp(MemberSegment segment1, MemberSegment segment2)
        {
            var refVector = segment2.Direction.Normalized();
            return refVector.Dot(segment1.Normal.Normalized()) > 0;
        }

        /// <summary>
        /// True when the bend axis is almost perpendicular to the first segment's normal, so the
        /// joint bends toward or away from that normal. For a unit-length normal, the 0.1 bound
        /// lets the axis be up to about 5.7° off perpendicular.
        /// </summary>
        private static bool SegmentNormalsAreInPlane(MemberSegment segment1, MemberSegment segment2)
        {
            return Math.Abs(
                       segment1.Direction.
                           Cross(segment2.Direction).
                           Normalized().
                           Dot(segment1.Normal)) < 0.1;
        }

        #endregion
    }
}
