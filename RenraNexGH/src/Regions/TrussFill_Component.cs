/*
 * Builds a truss fill region strategy. SolveInstance reads bay width, gap, the verticals flag, a
 * bay pattern index, optional user points, a required member type and a vertex tolerance. It turns
 * the index into a TrussBayPattern built from the gap and three times the member height. It then
 * builds a TrussFill with the member type id, converted user points and tolerance.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Regions.FillStrategies;
using RenraNex.Regions.FillStrategies.Truss;
using RenraNex.Regions.FillStrategies.Truss.TrussBayPattern;
using RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Regions
{
    public class TrussFill_Component : STUDIOLicensedComponent
    {
        public TrussFill_Component() : base("Truss Fill Strategy", "Truss", "Create a truss fill strategy", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Max Bay Width", "W", "Maximum width of a truss bay", GH_ParamAccess.item, 36.0);
            pManager.AddNumberParameter("Bay Gap", "G", "Gap between truss bays", GH_ParamAccess.item, 3.0);
            pManager.AddBooleanParameter("Include Verticals", "V", "Include vertical web members", GH_ParamAccess.item, true);
            // Values 1 to 3 pick specific patterns; 0 and any other integer fall to the default
            // case below.
            pManager.AddIntegerParameter("Bay Pattern", "B", "Bay Pattern", GH_ParamAccess.item, 0);
            pManager.AddPointParameter("User Points", "P", "Locations to add verticals", GH_ParamAccess.list);
            // User points are the only optional input, so they may come in as an empty list.
            pManager[4].Optional = true;
            pManager.AddParameter(new MemberType_Param(), "Truss Member Type", "MT", "Member Type for truss members", GH_ParamAccess.item);
            pManager.AddNumberParameter("Vertex Tolerance", "T", "Tolerance to use in considering duplicate vertical locations at boundary vertices", GH_ParamAccess.item, 6.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Truss Fill Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Width and gap start at 0.0, but their registered defaults of 36.0 and 3.0 arrive
            // through GetData when unconnected.
            double maxBayWidth = 0.0;
            double gap = 0.0;
            bool includeVerticals = true;
            int bayPattern = 0;
            // If no points are supplied this list stays empty, and TrussFill gets an empty
            // UserPoints list.
            var points = new List<Point3d>();
            GH_MemberType ghMemberType = new GH_MemberType();
            double tolerance = 6.0;
            DA.GetData(0, ref maxBayWidth);
            DA.GetData(1, ref gap);
            DA.GetData(2, ref includeVerticals);
            DA.GetData(3, ref bayPattern);
            DA.GetDataList(4, points);
            // The member type is the only input that stops the solve; it also supplies the Height
            // used for every pattern below.
            if (!DA.GetData(5, ref ghMemberType)) return;
            DA.GetData(6, ref tolerance);

           
            TrussBayPattern pattern;
            switch (bayPattern)
            {
                // Sharing default with case 0 means any index other than 1–3, such as -1 or 7,
                // gives Alternate with DownRight first, then UpRight.
                default:
                case 0:
                    // The last argument is three times the member height; for a height of 3.5 it
                    // is 10.5.
                    pattern = new Alternate(new DownRight(gap), new UpRight(gap), ghMemberType.Value.Height*3);
                    break;
                case 1:
                    // Same as case 0 with the order of the two bay types swapped, so UpRight comes
                    // first.
                    pattern = new Alternate(new UpRight(gap), new DownRight(gap), ghMemberType.Value.Height*3);
                    break;
                case 2:
                    // Cases 2 and 3 use one bay type for every bay instead of alternating.
                    pattern = new AllSame(new DownRight(gap), ghMemberType.Value.Height*3);
                    break;
                case 3:
                    pattern = new AllSame(new UpRight(gap), ghMemberType.Value.Height*3);
                    break;

            }

            
                // User points become triples through ToTriple, and the tolerance is stored as
                // BoundaryVertexTolerance.
                var fill = new TrussFill(maxBayWidth, pattern, ghMemberType.Value.Id)
                {
                    IncludeVerticals = includeVerticals,
                    UserPoints = points.Select(p=>p.ToTriple()).ToList(),
                    BoundaryVertexTolerance = tolerance
                };
            

            DA.SetData(0, new GH_RegionStrategy(fill));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("d585dac7-3c69-4af0-bbd7-ab9fb034369d");
    }
}
