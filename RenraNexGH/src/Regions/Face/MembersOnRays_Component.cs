/*
 * Grasshopper component that turns ray generators, a ray line strategy, a member setup and two
 * intersection switches into a MembersOnRays face strategy, which the shared face-strategy base
 * then decorates and outputs. Only the ray generator list is required; CreateBase applies a
 * fallback for every other input.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Regions.Face
{
    public class
        MembersOnRays_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// Five matches the inputs registered below, so the base's decorator inputs begin at index
        /// 5.
        /// </summary>
        protected override int BaseInputCount => 5;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("b99d8821-11ff-46f7-9573-19a5d9fbe769");

        public MembersOnRays_Component()
            : base("[Face] Member On Rays", "RayMem", "Create members on rays", "RenraNex", "04_Regions")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generators", "G", "Face Ray generators",
                GH_ParamAccess.list);
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray line strategy",
                GH_ParamAccess.item);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Intersect Axes", "A", "Should consider intersections with member axes",
                GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Intersect Edges", "E",
                "Should consider intersections with region edges", GH_ParamAccess.item, true);

            // Index 0 stays required, because CreateBase returns null when it supplies nothing.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            var ghRayGenerators = new List<GH_RayGenerator<Face2d>>();
            var ghStrategy = new GH_RayLineStrategy();
            var ghMemberSetup = new GH_MemberSetup();
            var intersectAxes = true;
            var intersectEdges = true;

            // With no ray generators there is nothing to build on, so null is returned instead of
            // a strategy.
            if (!DA.GetDataList(0, ghRayGenerators)) return null;
            DA.GetData(1, ref ghStrategy);
            DA.GetData(2, ref ghMemberSetup);
            DA.GetData(3, ref intersectAxes);
            DA.GetData(4, ref intersectEdges);

            // Unwraps each goo to its generator and keeps the input's list order.
            var rayGenerators = ghRayGenerators.Select(g => g.Value).ToList();
            var rayStrategy = ghStrategy.Value;
            // A null strategy falls back to Complete(false), and a null member setup falls back to
            // a new MemberSetup, so the constructor never receives null for either.
            rayStrategy ??= new Complete(false);
            var memberSetup = ghMemberSetup.Value ?? new MemberSetup();
            
            // Both intersection flags default to true, in registration and in the locals above, so
            // absent inputs leave intersections on.
            return new MembersOnRays(rayGenerators, rayStrategy, memberSetup)
            {
                IntersectAxes = intersectAxes,
                IntersectEdges = intersectEdges
            };
        }
    }
}
