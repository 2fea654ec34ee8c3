/*
 * Builds members in a region and adds them in four stages, each with its own modifier hook:
 * initialize-axis, pre-build, post-build and post-add. One initialize context yields one pre-build
 * context per axis from the initializer. Each of those builds one member, and that member is added
 * to the region under every host. Each stage ends in a full list, so a stage finishes for every
 * axis before the next stage starts. For example, all pre-build modifiers run on all axes before
 * any member is built.
 */
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Subdivision;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;

namespace RenraNex.Regions.Pipeline
{
    public static class MemberPipeline
    {
        public static void Run(IAxisInitializer axisInitializer, Region region, MemberSetup memberSetup, List<IDcelComponent> hosts, List<IMemberModifier> extraMod = null)
        {
            // The extra modifiers go onto the object that Duplicate returns, after its own
            // modifiers. Every stage's loop then runs them after the existing ones.
            memberSetup = memberSetup.Duplicate();
            if (extraMod != null)
            {
                memberSetup.Modifiers.AddRange(extraMod);
            }

            // Read from the inside out: InitAxis runs first and PostAdd runs last.
            PostAdd(PostBuild(PreBuild(InitAxis(axisInitializer, region, memberSetup, hosts))));
        }

        static InitializeAxisContext InitAxis(IAxisInitializer axisInitializer, Region region, MemberSetup memberSetup, List<IDcelComponent> hosts)
        {
            var context = new InitializeAxisContext(region, hosts, axisInitializer, memberSetup);
            // Modifiers run in list order. Each stage picks out only the modifiers of its own
            // interface type, so one object that has several of these interfaces runs once in each
            // stage.
            foreach (var modifier in context.MemberSetup.Modifiers.OfType<IAxisInitializeModifier>())
            {
                modifier.Apply(context);
            }
            return context;
        }

        static List<PreBuildContext> PreBuild(InitializeAxisContext context)
        {
            var preBuildContextList = new List<PreBuildContext>();
            // The initializer is read from the context after the axis modifiers have run, not from
            // the argument.
            foreach (var axis in context.Initializer.InitializeAxis(context.Region))
            {
                // ToArray gives each context its own hosts array. MemberSetup is the same object
                // for all of them.
                var preBuildContext = new PreBuildContext(context.Region, context.Hosts.ToArray(), axis, context.MemberSetup);
                foreach (var modifier in context.MemberSetup.Modifiers.OfType<IPreBuildModifier>())
                {
                    modifier.Apply(preBuildContext);
                }
                preBuildContextList.Add(preBuildContext);
            }
            return preBuildContextList;
        }

        static List<PostBuildContext> PostBuild(IEnumerable<PreBuildContext> contexts)
        {
            var postBuildContextList = new List<PostBuildContext>();
            foreach (var preBuildContext in contexts)
            {
                // One member per pre-build context, so three axes give three members.
                var member = Build(preBuildContext.Region, preBuildContext);
                var postBuildContext = new PostBuildContext(preBuildContext.Region, preBuildContext.Hosts.ToArray(), member, preBuildContext.MemberSetup.Modifiers);
                foreach (var modifier in preBuildContext.MemberSetup.Modifiers.OfType<IPostBuildModifier>())
                {
                    modifier.Apply(postBuildContext);
                }
                postBuildContextList.Add(postBuildContext);
            }
            return postBuildContextList;
        }
        static List<PostAddContext> PostAdd(IEnumerable<PostBuildContext> contexts)
        {
            var postAddContextList = new List<PostAddContext>();
            foreach (var postBuildContext in contexts)
            {
                // The member is added before the post-add modifiers see it. With no hosts it is
                // never added, but those modifiers still run.
                AddMember(postBuildContext);
                var postAddCotext = new PostAddContext(postBuildContext.Region, postBuildContext.Hosts.ToArray(), postBuildContext.Member, postBuildContext.Modifiers);
                foreach (var modifier in postAddCotext.Modifiers.OfType<IPostAddModifier>())
                {
                    modifier.Apply(postAddCotext);
                }
                postAddContextList.Add(postAddCotext);
            }
            return postAddContextList;
        }

        static Member Build(Region region, PreBuildContext context)
        {
            var centerLine = context.Axis.To3d(region.Plane);
            // Without a setup normal, the X axis is the reversed, normalized normal of the 2D axis
            // direction, lifted to 3D. Either way, the plane then orients it.
            var lineXAxis = context.MemberSetup.Normal ?? context.Axis.Direction.GetNormal().Reverse().Normalized().To3d();
            var orientedXAxis = region.Plane.Orient(lineXAxis);

            return new Member(centerLine, "", orientedXAxis)
            {
                MemberTypeId = context.MemberSetup.MemberTypeId,
                Priority = context.MemberSetup.Priority,
                XJustification = context.MemberSetup.XJustification,
                YJustification = context.MemberSetup.YJustification,
            };
        }

        static void AddMember(PostBuildContext context)
        {
            // The same member object is added once per host, so two hosts mean two AddMember calls
            // with one member.
            foreach (var host in context.Hosts)
            {
                context.Region.AddMember(host, context.Member);
            }
        }


    }
}
