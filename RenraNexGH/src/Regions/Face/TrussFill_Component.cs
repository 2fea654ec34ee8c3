/*
 * Grasshopper component that builds a TrussFill face strategy from bay widths, a bay gap, a bay
 * pattern code, optional vertical locations, a member setup and a boundary vertex tolerance. All
 * eight inputs are optional, so CreateBase returns a strategy on every call. The integer pattern
 * code becomes a TrussBayPattern of bay strategies, which goes to the TrussFill constructor
 * together with the maximum bay width and the member setup. The remaining values are set as
 * properties, and the shared face-strategy base adds its decorator inputs after these eight.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;

namespace RenraNexGH.Regions.Face
{
    public class
        TrussFill_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// Eight matches the registered inputs, so decorator inputs begin at index 8.
        /// </summary>
        protected override int BaseInputCount => 8;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("d585dac7-3c69-4af0-bbd7-ab9fb034369d");

        public TrussFill_Component() : base("[Face] Truss Fill", "Truss", "Create a truss fill strategy", "RenraNex",
            "04_Regions")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Max Bay Width", "W", "Maximum width of a truss bay", GH_ParamAccess.item, 36.0);
            pManager.AddNumberParameter("Min Bay Width", "M", "Minimum width of a truss bay", GH_ParamAccess.item, 5.0);
            pManager.AddNumberParameter("Bay Gap", "G", "Gap between truss bays", GH_ParamAccess.item, 3.0);
            pManager.AddBooleanParameter("Include Verticals", "V", "Include vertical web members", GH_ParamAccess.item,
                true);
            pManager.AddIntegerParameter("Bay Pattern", "B", "Bay Pattern", GH_ParamAccess.item, 0);
            pManager.AddPointParameter("User Points", "P", "Locations to add verticals", GH_ParamAccess.list);
            pManager.AddParameter(new MemberSetup_Param(),"Member Setup", "M", "Member setup for truss members", GH_ParamAccess.item);
            pManager.AddNumberParameter("Vertex Tolerance", "T",
                "Tolerance to use in considering duplicate vertical locations at boundary vertices",
                GH_ParamAccess.item, 6.0);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }

        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            var maxBayWidth = 36.0;
            var minBayWidth = 5.0;
            // This local 2.0 is used only when input 2 yields no value; otherwise the value read
            // from the input replaces it, and that input is registered with a default of 3.0.
            var gap = 2.0;
            var includeVerticals = true;
            var bayPattern = 0;
            var userPoints = new List<Point3d>();
            var ghMemberSetup = new GH_MemberSetup();
            var tolerance = 6.0;

            DA.GetData(0, ref maxBayWidth);
            DA.GetData(1, ref minBayWidth);
            DA.GetData(2, ref gap);
            DA.GetData(3, ref includeVerticals);
            DA.GetData(4, ref bayPattern);
            // An empty points input leaves userPoints as an empty list, so UserPoints still
            // receives a list.
            DA.GetDataList(5, userPoints);
            DA.GetData(6, ref ghMemberSetup);
            DA.GetData(7, ref tolerance);

            // Pattern codes: 0 alternates DownRight then UpRight, 1 alternates UpRight then
            // DownRight, 2 uses DownRight for every bay and 3 uses UpRight for every bay. Any
            // other value, such as 7 or -1, falls back to the pattern for 0. The gap goes to each
            // bay strategy and the minimum bay width goes to the pattern, while the maximum bay
            // width goes to TrussFill itself.
            TrussBayPattern trussBayPattern = bayPattern switch
            {
                0 => new Alternate(new DownRight(gap), new UpRight(gap), minBayWidth),
                1 => new Alternate(new UpRight(gap), new DownRight(gap), minBayWidth),
                2 => new AllSame(new DownRight(gap), minBayWidth),
                3 => new AllSame(new UpRight(gap), minBayWidth),
                _ => new Alternate(new DownRight(gap), new UpRight(gap), minBayWidth)
            };
            
            // A null member setup falls back to a new MemberSetup.
            var memberSetup = ghMemberSetup.Value ?? new MemberSetup();
            return new TrussFill(maxBayWidth, trussBayPattern, memberSetup)
            {
                IncludeVerticals = includeVerticals,
                UserPoints = userPoints.Select(p => p.ToStudioPoint3d()).ToList(),
                BoundaryVertexTolerance = tolerance
            };
        }
    }
}
