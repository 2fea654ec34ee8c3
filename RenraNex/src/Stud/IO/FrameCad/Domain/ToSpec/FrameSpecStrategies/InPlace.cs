/*
 * Exports one planar assembly's members where they already are, using the assembly's own plane and
 * envelope. CanLayout checks that the input fits, and Layout assumes those checks have passed.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.IO.FrameCad.Spec;
using System;
using System.Collections.Generic;
using System.Linq;
using LINE = STUDIO.Core.Geometry.Line;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec.FrameSpecStrategies
{
    public class InPlace : IFrameSpecStrategy
    {
        public bool CanLayout(IEnumerable<Member> members, SpecGenArgs args)
        {
            // Every member's analytical axis must be a straight line, because Layout takes only
            // the first segment's axis.
            if (members.Where(m => m.Axis.Analytical is not LINE).Any())
                return false;

            var membersByAssembly = members.GroupBy(m => m.Assembly);
            // All members must share exactly one assembly, and it must be planar, because one
            // plane serves for every stick.
            if (membersByAssembly.Count() != 1)
                return false;
            if (membersByAssembly.First().Key is not IPlanarAssembly _)
                return false;

            return true;
        }

        public FrameSpec Layout(IEnumerable<Member> members, SpecGenArgs args)
        {
            // Only the first member's assembly is checked here; the single-assembly rule is
            // enforced by CanLayout alone.
            if (members.FirstOrDefault()?.Assembly is not IPlanarAssembly assembly)
                throw new InvalidOperationException("Invalid input for InPlace");

            var sticks = new List<StickSpec>();
            var tools = new List<ToolActionSpec>();
            foreach (var member in members)
            {
                // Each member keeps its own Y justification, so offsets relative to the axis carry
                // over into the stick position.
                var pose = StickSpecBuilder.ComputePose(member, member.Axis.Segments.First().Axis, member.YJustification, assembly.Plane, args.StickRef);
                var spec = StickSpecBuilder.ToStickSpec(member, pose);
                sticks.Add(spec);

                // Punches that come from connections are left out, so only punches from other
                // sources become tool actions.
                var punches = member.Operations.Where(op => op.OperationSource != OperationSource.Connection).OfType<Machine1dPunch>();
                tools.AddRange(StickSpecBuilder.BuildToolActions(pose, punches, 1.5));
            }

            return new FrameSpec
            {
                Name = assembly.Name,
                Type = FrameType.Miscellaneous,
                Envelope = assembly.GetEnvelope(),
                Sticks = sticks,
                Tools = tools,
            };
        }
    }
}
