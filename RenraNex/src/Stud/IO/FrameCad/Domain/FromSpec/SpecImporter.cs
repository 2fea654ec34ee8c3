/*
 * Turns a parsed FrameCAD spec into domain structures, one Structure per frame across all plans.
 * Each frame's envelope gives a plane, and each stick becomes a Member whose axis runs from the
 * stick's start to its end and whose normal comes from that plane. The member type is the closest
 * match by section and dimensions from MemberTypes. If that type's machine is a StudMachine, the
 * frame's tool lines that cross the stick become punch operations on it. The members are then
 * wrapped in a Frame assembly and a regenerated Structure.
 */
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.IO.FrameCad.Domain.Abstractions;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using LINE = STUDIO.Core.Geometry.Line;

namespace RenraNex.Stud.IO.FrameCad.Domain.FromSpec
{
    public class SpecImporter : ISpecToDomain
    {
        public IEnumerable<StudMemberType> MemberTypes { get; set; }
        /// <summary>
        /// Distance tolerance passed to the curve intersection that decides whether a tool line
        /// touches a stick axis.
        /// </summary>
        public double Tolerance { get; set; }

        public SpecImporter(
            List<StudMemberType> memberTypes,
            double tolerance)
        {
            MemberTypes = memberTypes;
            Tolerance = tolerance;
        }

        /// <summary>
        /// Frames from every plan are flattened into one list, so the result keeps plan order, then
        /// frame order within each plan.
        /// </summary>
        public List<Structure> Import(FrameCadXmlSpec spec)
            => spec.Plans.SelectMany(p => p.Frames).Select(Import).ToList();

        private Structure Import(FrameSpec spec)
        {
            var name = spec.Name;
            var frame = spec.Envelope.GetPlane();

            // The frame's whole tool list is passed to every stick; the intersection test in the
            // stick import decides which tools land on which stick.
            var members = spec.Sticks.Select(s => Import(s, frame, spec.Tools)).ToList();
            var assembly = new Frame
            {
                Name = name,
                Plane = frame,
                MemberIds = members.Select(m => m.Id).ToList(),
            };

            // Members need the assembly's Id, which exists only once the Frame has been built from
            // their ids, so the back-link is set afterwards.
            foreach (var m in members)
                m.AssemblyId = assembly.Id;

            // The member type ids are the distinct ids used by this frame's sticks; the structure
            // is given no other ids and no connections.
            var s = new Structure(members, members.Select(m => m.MemberTypeId).Distinct(), Array.Empty<Guid>(), Array.Empty<Connection>())
            {
                Name = name,
                Assemblies = new Table<IAssembly> { assembly },
            };
            s.Regenerate();
            return s;
        }

        private Member Import(StickSpec spec, Plane frame, IEnumerable<ToolActionSpec> toolSpecs)
        {
            var name = spec.Name;
            var axis = new LINE(spec.Start, spec.End);
            // The normal lies in the frame plane at right angles to the stick. Flipped sticks
            // reverse it, so the flip flag from the spec survives as the normal's side.
            var normal = axis.Direction.Normalized().Cross(frame.Z);
            if (spec.Flipped)
                normal = normal.Reverse();
            var mt = GetMemberType(spec);

            var member = new Member(axis, name, normal) { MemberType = mt };
            if (mt.Machine is not StudMachine sm)
                return member;

            var specs = toolSpecs.Select(t => (axis: new LINE(t.Start, t.End), t.Name)).ToList();
            foreach ( var (toolAxis, typeName) in specs)
            {
                // Tool names are matched to the machine's fabrication names without regard to
                // case; a tool with no matching operation is skipped.
                var opType = sm.Operations.FirstOrDefault(op => op.FabricationName.Equals(typeName, StringComparison.InvariantCultureIgnoreCase));
                if (opType == null)
                    continue;

                List<Curve3dCurve3dHit> hits = [];
                if (CurveCurve.Intersect(axis, toolAxis, Tolerance, out hits))
                {
                    foreach (var hit in hits)
                    {
                        // The stick axis is passed first, so hit.A is on the stick and its
                        // parameter places the punch. Only point hits become punches, so any other
                        // kind of hit is ignored.
                        if (hit.A is Curve3dHit.PointHit ph)
                        {
                            var op = new Machine1dPunch(opType, ph.Parameter, OperationSource.User, Guid.Empty);
                            member.Operations.Add(op);
                        }
                    }
                }
            }

            return member;
        }

        private StudMemberType GetMemberType(StickSpec spec)
        {
            // Six shapes are mapped to two sections: U and T become U, and S, C, P, O and any
            // other shape become C.
            var section = spec.Profile.Shape switch
            {
                StickShape.S => StudSection.C,
                StickShape.C => StudSection.C,
                StickShape.P => StudSection.C,
                StickShape.O => StudSection.C,
                StickShape.U => StudSection.U,
                StickShape.T => StudSection.U,
                _ => StudSection.C,
            };

            var filtered = MemberTypes.Where(mt => mt.Section == section);
            if (!filtered.Any())
                filtered = MemberTypes; // Just use all if we can't find section-relevant member types. better than crashing.

            // OrderBy is stable, so when scores tie the earlier member type wins. If MemberTypes
            // is empty, First throws.
            var order = filtered
                .OrderBy(mt => GetDifference(spec, mt));
            return order.First();
        }

        /// <summary>
        /// Height is compared against both flanges. Example: width 92, height 41, thickness 0.75
        /// against web 89, flanges 41 and 38, gauge 0.95 gives 3 + 0 + 3 + 0.2 = 6.2.
        /// </summary>
        private double GetDifference(StickSpec spec, StudMemberType type)
            => Math.Abs(type.Width - spec.Profile.Web)
            + Math.Abs(type.Height - spec.Profile.LeftFlange)
            + Math.Abs(type.Height - spec.Profile.RightFlange)
            + Math.Abs(type.MaterialThickness - spec.Gauge)
            ;
    }
}
