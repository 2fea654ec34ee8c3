/*
 * Grasshopper component that collects points, a member type, an optional member condition and
 * optional avoid points, and packages them into an AddKBracing structure change. Rhino points are
 * converted to STUDIO points before being handed over, so the change receives only STUDIO
 * geometry.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Sandbox.GH.Mellafen.Functions;
using RenraNex.Structures;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Components
{
    public class AddKBracing_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("F9A37642-5858-4D0E-9122-214F58C3FA72");
        public AddKBracing_Component() : base("Add K Bracing", "KBrace", "Add K bracing", "RenraNex.Sandbox", "Mellafen")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddPoint("Points", "P", "Points to add K bracing at").AsList();
            registry.AddMemberType("Member Type", "MT", "Member type to use for noggin");
            registry.AddCondition<Member>("Member Condition", "C", "Determines which members to consider as bay ends").Optional();
            registry.AddPoint("Avoid Points", "A", "Points to avoid when placing K bracing").Optional().AsList();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            List<Point3d> points = access.PointList("Points").Get().Select(p => p.ToStudioPoint3d()).ToList();
            IMemberType memberType = access.MemberType("Member Type").Get();
            // With no condition connected, OrTrue supplies one that accepts every member, so all
            // members are candidates for bay ends.
            ICondition<Member> memberCondition = access.Condition<Member>("Member Condition").OrTrue();
            // A missing Avoid Points input becomes an empty list rather than null, so the change
            // always receives a list to check against.
            List<Point3d> avoidPoints = access.PointList("Avoid Points").OrEmpty().Select(p => p.ToStudioPoint3d()).ToList();
            return new AddKBracing(memberType, memberCondition, points, avoidPoints);
        }
    }
}
