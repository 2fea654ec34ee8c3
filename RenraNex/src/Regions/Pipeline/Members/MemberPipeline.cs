/*
 * Creates members along axes in four stages. Each stage runs, in list order, the setup's modifiers
 * of one interface type. Axis-initialize modifiers run before any axes exist. Pre-build modifiers
 * see the computed axes, post-build modifiers see the built members, and post-add modifiers run
 * after members are added to their hosts. Each stage's context is built from the one before, and
 * they all share one region builder.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;

namespace RenraNex.Regions.Pipeline.Members
{
    public static class MemberPipeline
    {
        public static void Run(IAxisInitializer axisInitializer, IRegionBuilder rb, MemberSetup memberSetup, List<IMemberModifier> extraMod = null)
        {
              // Extra modifiers are appended to the setup's own list, so they stay in memberSetup
              // after this run.
              if(extraMod!=null)
               memberSetup.Modifiers.AddRange(extraMod);

            // A TrimByFace with an IsVoid condition is appended only when the list has no
            // TrimByFace of any configuration.
            if (!memberSetup.Modifiers.Any(m=> m is TrimByFace))
                memberSetup.Modifiers.Add(new TrimByFace(new IsVoid(), true, false, false));

            var initAxisContext = InitAxis(axisInitializer, rb, memberSetup);
            var preBuildCtx = PreBuild(initAxisContext);
            var postBuildCtx = PostBuild(preBuildCtx);
            PostAdd(postBuildCtx);
        }

        static InitializeAxisContext InitAxis(IAxisInitializer axisInitializer, IRegionBuilder rb, MemberSetup memberSetup)
        {
            var createAxisContext = new InitializeAxisContext(rb, axisInitializer, memberSetup);

            foreach (var i in createAxisContext.MemberSetup.Modifiers.OfType<IAxisInitializeModifier>())
                i.Apply(createAxisContext);

            return createAxisContext;
        }

        static PreBuildContext PreBuild(InitializeAxisContext axisInitCtx)
        {
            // The axes are computed only after the axis-initialize modifiers have run, and are
            // turned into a list once.
            var axes = axisInitCtx.Initializer.InitializeAxis(axisInitCtx.RegionBuilder).ToList();
            var preBuildCtx = new PreBuildContext(axisInitCtx.RegionBuilder, axes, axisInitCtx.MemberSetup);
            foreach (var p in axisInitCtx.MemberSetup.Modifiers.OfType<IPreBuildModifier>())
                p.Apply(preBuildCtx);

            return preBuildCtx;
        }

        static PostBuildContext PostBuild(PreBuildContext preBuildCtx)
        {
            var members = Build(preBuildCtx);
            // Modifiers are copied with ToList, so later changes to the setup's list do not change
            // which modifiers run here.
            var postBuildCtx = new PostBuildContext(preBuildCtx.RegionBuilder, members, preBuildCtx.MemberSetup.Modifiers.ToList());
            foreach (var p in postBuildCtx.Modifiers.OfType<IPostBuildModifier>())
                p.Apply(postBuildCtx);

            return postBuildCtx;
        }

        static PostAddContext PostAdd(PostBuildContext postBuildCtx)
        {
            Add(postBuildCtx);
            var postAddCtx = new PostAddContext(postBuildCtx.RegionBuilder, postBuildCtx.Members, postBuildCtx.Modifiers.ToList());
            foreach (var p in postAddCtx.Modifiers.OfType<IPostAddModifier>())
                p.Apply(postAddCtx);

            return postAddCtx;
        }

        /// <summary>
        /// Builds one member per axis, lifted into the region plane. Without a setup normal, the
        /// reversed axis normal is oriented into the plane instead.
        /// </summary>
        static List<Member> Build(PreBuildContext ctx)
        {
            var members = new List<Member>();
            foreach (var axis in ctx.Axes)
            {
                var memberLine = axis.To3d(ctx.RegionBuilder.Region.Plane);
                var localNormal = ctx.MemberSetup.Normal ??
                                  axis.Direction.GetNormal().Reverse().Normalized().To3d();
                var transformedLocalNormal = ctx.RegionBuilder.Region.Plane.Orient(localNormal);

                var m = new Member(memberLine, "", transformedLocalNormal)
                {
                    MemberTypeId = ctx.MemberSetup.MemberTypeId,
                    Priority = ctx.MemberSetup.Priority,
                    XJustification = ctx.MemberSetup.XJustification,
                    YJustification = ctx.MemberSetup.YJustification
                };

                members.Add(m);
            }

            return members;
        }

        /// <summary>
        /// Each member is offered to every host that HostFinder returns. TryAddMember's result is
        /// ignored, so a member with no host is not added.
        /// </summary>
        static void Add(PostBuildContext ctx)
        {
            foreach (var m in ctx.Members)
            {
                var hosts = HostFinder.FindHosts(m, ctx.RegionBuilder);
                foreach(var host in hosts)
                    ctx.RegionBuilder.TryAddMember(host,m);
            }
        }
    }
}
