using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using LINE = STUDIO.Core.Geometry.Line;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec
{
    /// <summary>
    /// Converts RenraNex Member/MemberType into FrameCAD StickSpec/ToolActionSpec shapes.
    /// </summary>
    public static class StickSpecBuilder
    {
        /// <summary>
        /// Smallest distance kept between a punch position and either end of the bent axis, in the
        /// same units as the axis length.
        /// </summary>
        private const double AxisEndOffsetMm = 0.000001;

        /// <summary>
        /// Compute the bent-axis pose of a member, in plane coordinates.
        /// 'axis' is where the member's axis sits in plane coords; 'axisIntent' is the
        /// justification the member would have inside that axis (e.g. "Bottom" for a flange
        /// that overhangs the assembly).
        /// </summary>
        public static MemberPose ComputePose(Member m, LINE axis, YJustification axisIntent, Plane frame, StickRef stickRef)
        {
            double height = (m.MemberType ?? throw new InvalidOperationException("Cannot export non stud members to FrameCAD")).Height;
            bool flipped = IsFlipped(m);

            LINE shifted = GetJustifiedAxis(axis, flipped, axisIntent, stickRef, height, frame);

            return new MemberPose(shifted, flipped, height, stickRef, frame);
        }

        /// <summary>
        /// Convert a RenraNex Member (plus its already-computed pose) into a FrameCAD StickSpec.
        /// </summary>
        public static StickSpec ToStickSpec(Member m, MemberPose pose)
        {
            // Only stud member types carry the section, thickness and lip data needed for a stick.
            if (m.MemberType is not StudMemberType mt)
                throw new InvalidOperationException("Cannot export non stud members to FrameCAD");

            // Ribbed sections are typed as studs here, but ToProfile below throws for them, so
            // ribbed members still cannot be exported.
            var type = mt.Section switch
            {
                Stud.MemberTypes.StudSection.C => StickType.Stud,
                Stud.MemberTypes.StudSection.R => StickType.Stud,
                Stud.MemberTypes.StudSection.U => StickType.Plate,
                _ => StickType.Stud,
            };

            return new StickSpec
            {
                Name = m.Name,
                Type = type,
                Gauge = mt.MaterialThickness,
                Start = pose.Axis.Start,
                End = pose.Axis.End,
                Flipped = pose.Flipped,
                Profile = ToProfile(mt),
            };
        }

        public static StickProfile ToProfile(StudMemberType mt)
        {
            var shape = mt.Section switch
            {
                Stud.MemberTypes.StudSection.C => StickShape.C,
                Stud.MemberTypes.StudSection.U => StickShape.U,
                Stud.MemberTypes.StudSection.R => throw new InvalidOperationException("FrameCAD export does not support ribbed stud members"),
                _ => throw new NotImplementedException(),
            };

            // Both flanges take the member height and both lips the lip width, so only symmetric
            // profiles are produced.
            return new StickProfile(mt.Width, mt.Height, mt.Height, mt.LipWidth, mt.LipWidth, shape);
        }

        /// <summary>
        /// Build tool actions for each punch operation on the member, positioning the tool
        /// across the web of the member at the correct point along its axis.
        /// Optionally applies a width factor to adjust tool actions on the edge of each stick.
        /// </summary>
        public static IReadOnlyList<ToolActionSpec> BuildToolActions(
            MemberPose pose,
            IEnumerable<Machine1dPunch> ops,
            double widthFactor = 1.0)
        {
            var result = new List<ToolActionSpec>();

            // Tool half-length is half the section height scaled by widthFactor, so with 1.5 the
            // tool line reaches past both edges; e.g. height 92 gives 69 each side.
            double depth = pose.Height * 0.5 * widthFactor;
            // Punches are emitted in order along the member regardless of their stored order.
            foreach (var op in ops.OrderBy(o => o.Location))
            {
                // Keeps punches strictly inside the axis ends so the tool line always crosses the
                // stick.
                double t = Clamp01(op.Location, pose);

                // Translate along bent axis (local args).
                var point = pose.Axis.PointAtParameter(t);
                // Tool runs across the member in the frame plane, perpendicular to its axis.
                var direction = pose.Axis.Direction.Normalized().Cross(pose.Frame.Z);
                var spec = new ToolActionSpec
                {
                    Name = op.Type.FabricationName,
                    Start = point - (direction * depth),
                    End = point + (direction * depth),
                };
                result.Add(spec);
            }

            return result;
        }

        #region Support functions
        private static LINE GetJustifiedAxis(LINE axis, bool flipped, YJustification intent, StickRef stickRef, double height, Plane frame)
        {
            YJustification mJustification = stickRef switch
            {
                StickRef.Left => flipped ? YJustification.Top : YJustification.Bottom,
                StickRef.Right => flipped ? YJustification.Bottom : YJustification.Top,
                StickRef.Centre => YJustification.Middle,
                _ => throw new NotImplementedException(),
            };
            // YJustification values are used as ordinal steps of half the section height, so
            // moving from the member's own justification to the intended one shifts by that many
            // half-heights; e.g. two steps apart with height 92 gives 92.
            double justOffset = ((int)intent - (int)mJustification) * (height / 2);

            // Offset runs across the member in the frame plane, perpendicular to the axis, and is
            // reversed for flipped members so the same justification lands on the correct flange
            // side.
            var refVect = axis.Direction.Normalized().Cross(frame.Z);
            var vect = flipped ? refVect.Reverse() : refVect;
            // Works on a copy so the caller's axis line is left untouched by the translation.
            axis = (LINE)axis.Duplicate();
            axis.Transform(Transform.CreateTranslation(vect * justOffset));
            return axis;
        }

        private static bool IsFlipped(Member m)
        {
            // Members outside a planar assembly have no reference plane and are always treated as
            // flipped.
            if (m.Assembly is not IPlanarAssembly pa)
                return true;

            var objNormal = m.Axis.DirectionAtParameter(0).Normalized();
            var axisNormal = m.Axis.NormalAt(0).Normalized();
            // Sign of (direction x normal) against the plane normal tells which side the member's
            // open face points; a value of exactly zero counts as not flipped.
            var dotProduct = objNormal.Cross(axisNormal).Dot(pa.Plane.Z);
            return dotProduct > 0;
        }

        private static double Clamp01(double t, MemberPose pose)
        {
            var axisLength = pose.Axis.Length;
            // Converts the fixed end distance into a parameter fraction; for axes of near-zero
            // length the raw distance is used as the fraction instead.
            double tAdj = axisLength > 1e-10 ? AxisEndOffsetMm / axisLength : AxisEndOffsetMm;
            if (t < tAdj) return tAdj;
            if (t > (1.0 - tAdj)) return 1.0 - tAdj;
            return t;
        }
        #endregion
    }
}
