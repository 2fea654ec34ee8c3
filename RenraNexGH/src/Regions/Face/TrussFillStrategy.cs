/*
 * Grasshopper component that turns eight optional inputs into a TrussFill face strategy.
 * CreateBase reads the bay widths, the gap, the vertical flag, the pattern index, the user points,
 * the member setup and the vertex tolerance. It then picks a bay pattern object from the index and
 * builds the TrussFill, passing the remaining settings as properties. It overrides CreateBase
 * rather than SolveInstance, so FaceStrategyComponentBase decides when it runs and what happens to
 * the returned strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;

using Rhino.Geometry;

using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern;

namespace RenraNexGH.Regions.Face
{
    public class TrussFillStrategy : FaceStrategyComponentBase
    {   
        /// <summary>
        /// Matches the eight inputs registered in RegisterInputParams; keep the two in step when
        /// adding or removing inputs.
        /// </summary>
        protected override int BaseInputCount => 8;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("d585dac7-3c69-4af0-bbd7-ab9fb034369d");

        public TrussFillStrategy() : base(
            "[Face] Truss Fill",
            "Truss",
            "Create a truss fill strategy",
            "RenraNex",
            "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Max Bay Width", "W", "Maximum width of a truss bay", GH_ParamAccess.item, 36);
            pManager.AddNumberParameter("Min Bay Width", "M", "Minimum width of a truss bay", GH_ParamAccess.item, 5);
            pManager.AddNumberParameter("Bay Gap", "G", "Gap between truss bays", GH_ParamAccess.item, 3);
            pManager.AddBooleanParameter("Include Verticals", "V", "Include vertical web members", GH_ParamAccess.item, true);
            pManager.AddIntegerParameter("Bay Pattern", "B", "Bay Pattern", GH_ParamAccess.item, 0);
            pManager.AddPointParameter("User Points", "P", "Locations to add verticals", GH_ParamAccess.list);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup for truss members", GH_ParamAccess.item);
            pManager.AddNumberParameter("Vertex Tolerance", "T", "Tolerance to use in considering duplicate vertical locations at boundary vertices", GH_ParamAccess.item, 6);

            // Every input is optional, so a missing value leaves the matching local in CreateBase
            // at its fallback or at the parameter default.
            for (int i = 0; i < 8; i++)
            {
                pManager[i].Optional = true;
            }
        }
        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            // These are fallback values, kept if GetData finds nothing at an index; the registered
            // parameter defaults are what GetData supplies when an input is unconnected.
            double maxBayWidth = 36;
            double minBayWidth = 5;
            double bayGap = 2;
            bool includeVerticals = true;
            int bayPattern = 0;
            var userPts = new List<Point3d>();
            var memberSetup = new GH_MemberSetup();
            double boundaryVertexTolerance = 6;


            DA.GetData(0, ref maxBayWidth);
            DA.GetData(1, ref minBayWidth);
            DA.GetData(2, ref bayGap);
            DA.GetData(3, ref includeVerticals);
            DA.GetData(4, ref bayPattern);
            // An unconnected User Points input leaves the list empty.
            DA.GetDataList(5, userPts);
            DA.GetData(6, ref memberSetup);
            DA.GetData(7, ref boundaryVertexTolerance);

            TrussBayPattern pattern;
            // The index chooses the bay order: 0 alternates DownRight then UpRight, 1 reverses
            // that, and 2 and 3 use only DownRight or only UpRight. Any other value, such as 7 or
            // -1, falls to the default label and behaves like 0. Every pattern receives the same
            // bay gap and minimum bay width.
            switch (bayPattern)
            {
                default:
                case 0:
                    pattern = new Alternate(new DownRight(bayGap), new UpRight(bayGap), minBayWidth);
                    break;
                case 1:
                    pattern = new Alternate(new UpRight(bayGap), new DownRight(bayGap), minBayWidth);
                    break;
                case 2:
                    pattern = new AllSame(new DownRight(bayGap), minBayWidth);
                    break;
                case 3:
                    pattern = new AllSame(new UpRight(bayGap), minBayWidth);
                    break;
            }

            // A member setup input with no value yields a new default MemberSetup, so TrussFill
            // never receives null from here.
            var ms = memberSetup.Value ?? new RenraNex.Regions.Utility.MemberSetup();
            return new TrussFill(maxBayWidth, pattern, ms)
            {
                IncludeVerticals = includeVerticals,
                UserPoints = userPts.Select(p => p.ToStudioPoint3d()).ToList(),
                BoundaryVertexTolerance = boundaryVertexTolerance
            };
        }
    }
}
