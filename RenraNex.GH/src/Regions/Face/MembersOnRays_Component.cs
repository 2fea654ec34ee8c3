/*
 * Builds a MembersOnRays face strategy and hands it to FaceStrategyComponentBase for decoration.
 * Its inputs are a list of face ray generators plus an optional line strategy, member setup and
 * two intersection switches. Only the generator list is required; every other input falls back to
 * a local default when absent.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;
using STUDIO.GH.Params;
using STUDIO.Core.Geometry.Subdivision;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;
using RenraNex.GH.Base;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Face.Decorators;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.Utility;

namespace RenraNex.GH.Regions.Face
{
    public class MembersOnRays_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// There are five base inputs, so the condition, attribute and inhibit inputs sit at
        /// indices 5, 6 and 7.
        /// </summary>
        protected override int BaseInputCount => 5;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("b99d8821-11ff-46f7-9573-19a5d9fbe769");

        public MembersOnRays_Component() : base("[Face] Member On Rays", "RayMem", "Create members on rays", "RenraNex", "04_Regions")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generators", "G", "Face Ray generators", GH_ParamAccess.list);
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray line strategy", GH_ParamAccess.item);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Intersect Axes", "A", "Should consider intersections with member axes", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Intersect Edges", "E", "Should consider intersections with region edges", GH_ParamAccess.item, true);

            // Only the ray generators stay required. The two boolean inputs also carry a default
            // of true.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            List<GH_RayGenerator<Face2d>> rayGeneratorGoos = new List<GH_RayGenerator<Face2d>>();

            GH_RayLineStrategy rayLineStrategyGoo = new GH_RayLineStrategy();

            GH_MemberSetup memberSetupGoo = new GH_MemberSetup();

            bool intersectAxes = true;
            bool intersectEdges = true;

            // Without generators there is no strategy, so null is returned before any other input
            // is read.
            if (!DA.GetDataList(0, rayGeneratorGoos))
            {
                return null;
            }

            // Return values are ignored here. A missing input leaves its local untouched, so both
            // switches stay true and the goos keep the Value they were constructed with.
            DA.GetData(1, ref rayLineStrategyGoo);
            DA.GetData(2, ref memberSetupGoo);
            DA.GetData(3, ref intersectAxes);
            DA.GetData(4, ref intersectEdges);

            var rayGenerators = rayGeneratorGoos.Select(g => g.Value).ToList();

            // A null value from either goo is replaced: the line strategy falls back to a new
            // Complete and the setup to a default MemberSetup.
            var rayLineStrategy = rayLineStrategyGoo.Value ?? new Complete();

            var memberSetup = memberSetupGoo.Value ?? new MemberSetup();

            // The intersection switches are set through initializers after construction rather
            // than through the constructor.
            return new MembersOnRays(rayGenerators, rayLineStrategy, memberSetup)
            {
                IntersectAxes = intersectAxes,
                IntersectEdges = intersectEdges
            };
        }
    }
}
