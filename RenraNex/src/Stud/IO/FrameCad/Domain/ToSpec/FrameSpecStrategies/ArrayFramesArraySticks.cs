/*
 * Lays out members as a row of straight, upright sticks in one new frame, placed past every frame
 * already in args. Each stick runs along Plane.Y for the member's length, and each one after it
 * moves StickSpacing along Plane.X. This ignores where the member really sits.
 */
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.IO.FrameCad.Spec;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using LINE = STUDIO.Core.Geometry.Line;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec.FrameSpecStrategies
{
    public class ArrayFramesArraySticks : IFrameSpecStrategy
    {
        public double FrameSpacing { get; set; }
        public double StickSpacing { get; set; }
        /// <summary>
        /// Defaults to a world XZ plane, so sticks stand along world Z and the row runs along world
        /// X.
        /// </summary>
        public Plane Plane { get; set; } = new Plane(Point3d.Origin, Vector3d.WorldX, Vector3d.WorldZ);

        public ArrayFramesArraySticks(double frameSpacing, double stickSpacing)
        {
            FrameSpacing = frameSpacing;
            StickSpacing = stickSpacing;
        }

        /// <summary>
        /// Accepts any input, so this strategy can serve as a catch-all.
        /// </summary>
        public bool CanLayout(IEnumerable<Member> members, SpecGenArgs args) => true;

        public FrameSpec Layout(IEnumerable<Member> members, SpecGenArgs args)
        {
            var sticks = new List<StickSpec>();
            var tools = new List<ToolActionSpec>();

            var originPoint = GetArrayStart(args);
            var framePlane = new Plane(originPoint, Plane.X, Plane.Y);
            foreach (var member in members)
            {
                var justifiedAxis = new LINE(originPoint, Plane.Y, member.Length);
                var pose = StickSpecBuilder.ComputePose(member, justifiedAxis, YJustification.Middle, framePlane, args.StickRef);
                var spec = StickSpecBuilder.ToStickSpec(member, pose);
                sticks.Add(spec);

                var punches = member.Operations.OfType<Machine1dPunch>();
                // All punch operations are exported, whatever their source, with the tool spread
                // 1.5 times its default width across the stick.
                tools.AddRange(StickSpecBuilder.BuildToolActions(pose, punches, 1.5));

                originPoint += Plane.X * StickSpacing;
            }

            return new FrameSpec
            {
                Name = members.First().Assembly.Name,
                Type = FrameType.Miscellaneous,
                Envelope = FrameSpecUtils.ComputeEnvelope(sticks, framePlane),
                Sticks = sticks,
                Tools = tools,
            };
        }

        private Point3d GetArrayStart(SpecGenArgs args)
        {
            // Both endpoints of every stick in the frames laid out so far are gathered, so the new
            // frame starts clear of all of them.
            var items = args.Frames.SelectMany(f => f.Sticks.SelectMany(s => new[] { s.Start, s.End }));
            if (!items.Any())
                return Plane.Origin.Duplicate();

            var box = new Box(items, Plane);
            // The box is measured in plane coordinates and its corner is mapped back into the
            // world. Example: existing sticks spanning plane X 0 to 5000 with FrameSpacing 500
            // start the new frame at plane X 5500, level with the lowest Y.
            return Plane.Orient(new(box.X.Max + FrameSpacing, box.Y.Min, box.Z.Max));
        }
    }
}
