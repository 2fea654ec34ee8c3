/*
 * Sets how far a stud member's axis extends at the end where it meets another member in-plane.
 * Orthogonal joints reach the farther of two YY points on the extension ray. When this member has
 * the highest priority, that reach is pulled back by a clearance and by the other member's
 * material thickness. Angled joints reach a point justified at both members' flange mid-heights,
 * plus DimpleExtension. Only the start or the end extension is written, chosen by IsAtStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Model.Solver;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Machines;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using MemberConnection = RenraNex.Conditions.MemberConnection;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    [Serializable]
    [JsonDerivedType(typeof(StudInPlaneAxisAdjuster), "RenraNex.Stud.ConnectionTypes.InPlane.StudInPlaneAxisAdjuster")]
    public class StudInPlaneAxisAdjuster : AxisAdjuster, IStudInPlaneAxisAdjuster, IAxisAdjuster
    {
        /// <summary>
        /// By default the adjuster applies only where IsTerminal passes for the pair.
        /// </summary>
        public override ICondition<MemberConnectionPair> Condition { get; set; } = new RenraNex.Conditions.MemberConnection.IsTerminal();

        /// <summary>
        /// DimpleExtension and PerpendicularClearance are lengths changed by Scale;
        /// AngularTolerance is not scaled.
        /// </summary>
        public double DimpleExtension { get; set; } = 0.5;
        public double PerpendicularClearance { get; set; } = 0.0625;
        public double AngularTolerance { get; set; } = 0.01;

        public StudInPlaneAxisAdjuster()
        {
        }

        public StudInPlaneAxisAdjuster(
          double dimpleExtension,
          double perpendicularClearance,
          double angularTolerance)
        {
            DimpleExtension = dimpleExtension;
            PerpendicularClearance = perpendicularClearance;
            AngularTolerance = angularTolerance;
        }

        public override void GetExtension(
          Member member,
          Connection connection,
          ref double startExtension,
          ref double endExtension)
        {
            double distanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            bool isAtStart = IsAtStart(member, connection);
            Line extensionRay = GetExtensionRay(member, connection);
            Member otherMember = connection.GetOtherMember(member);
            double extension = 0.0;
            if (MemberConnection.IsOrthogonal.Check(member, connection, AngularTolerance))
            {
                // Each point becomes a parameter along the extension ray, and Max keeps the
                // farther one so the end reaches both.
                extension = new List<Point3d>(2)
        {
          YYPointHelper.GetPointAt(YYPoint.BottomBottom, member, connection, distanceTolerance),
          YYPointHelper.GetPointAt(YYPoint.TopTop, member, connection, distanceTolerance)
        }.Select(p => extensionRay.ParameterAtPoint(p)).Max();
                if (MemberConnection.IsHighestPriority.Check(member, connection))
                {
                    // Worked example: a reach of 3.0 with clearance 0.0625 and material thickness
                    // 0.043 becomes 2.8945.
                    extension -= PerpendicularClearance;
                    if (otherMember.MemberType is IHasMaterialThickness memberType)
                        extension -= memberType.MaterialThickness;
                }
            }
            else
            {
                // Angled joints need stud types on both members, or the call throws.
                if (!(member.MemberType is StudMemberType memberType1))
                    throw new InvalidOperationException("StudInPlaneAxisAdjuster can only be used with stud member types.");
                if (!(otherMember.MemberType is StudMemberType memberType2))
                    throw new InvalidOperationException("StudInPlaneAxisAdjuster can only be used with stud member types.");
                // This is a fraction of height. FlangeHeight 1.625 on Height 3.625 gives 0.4483 /
                // 2 = 0.2241. Without a StudMachine the ratio is 1, giving 0.5.
                double memberJustification = (memberType1.StudMachine?.FlangeHeight ?? memberType1.Height) / memberType1.Height / 2.0;
                StudMachine studMachine = memberType2.StudMachine;
                double otherFlangeHeight = studMachine == null ? memberType2.Height : studMachine.FlangeHeight;
                double otherMemberJustification = otherFlangeHeight / memberType2.Height / 2.0;
                Point3d point3d = ConnectionPoint.JustifiedYY(connection, member, otherMember, memberJustification, 0.0, otherMemberJustification, 0.0);
                extension = extensionRay.ParameterAtPoint(point3d) + DimpleExtension;
            }
            // Only the extension at the connected end is overwritten; the other ref value is left
            // as passed in.
            if (isAtStart)
                startExtension = extension;
            else
                endExtension = extension;
        }

        /// <summary>
        /// AngularTolerance is left unscaled.
        /// </summary>
        public override void Scale(double factor)
        {
            DimpleExtension *= factor;
            PerpendicularClearance *= factor;
            base.Scale(factor);
        }
    }
}
