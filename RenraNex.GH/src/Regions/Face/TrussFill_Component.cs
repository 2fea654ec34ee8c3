/*
 * Builds a TrussFill face strategy and hands it to FaceStrategyComponentBase for decoration. Its
 * inputs are bay sizing, a bay pattern choice, user vertical locations, a member setup and a
 * boundary vertex tolerance. Every input is optional, so a strategy is always produced, and each
 * missing value keeps its preset local. The integer pattern input becomes a TrussBayPattern built
 * from DownRight and UpRight bay strategies, which share the gap value and the minimum bay width.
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
using RenraNex.Regions.Strategies.Face.Truss;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.Utility;

namespace RenraNex.GH.Regions.Face
{
    public class TrussFill_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// There are eight base inputs, so the condition, attribute and inhibit inputs are at
        /// indices 8, 9 and 10.
        /// </summary>
        protected override int BaseInputCount => 8;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("d585dac7-3c69-4af0-bbd7-ab9fb034369d");

        public TrussFill_Component() : base("[Face] Truss Fill", "Truss", "Create a truss fill strategy", "RenraNex", "04_Regions")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Max Bay Width", "W", "Maximum width of a truss bay", GH_ParamAccess.item,36);
            pManager.AddNumberParameter("Min Bay Width", "M", "Minimum width of a truss bay", GH_ParamAccess.item,5);
            pManager.AddNumberParameter("Bay Gap", "G", "Gap between truss bays", GH_ParamAccess.item, 3);
            pManager.AddBooleanParameter("Include Verticals", "V", "Include vertical web members", GH_ParamAccess.item,true);
            pManager.AddIntegerParameter("Bay Pattern", "B", "Bay Pattern", GH_ParamAccess.item,0);
            pManager.AddPointParameter("User Points", "P", "Locations to add verticals", GH_ParamAccess.list);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup for truss members", GH_ParamAccess.item);
            pManager.AddNumberParameter("Vertex Tolerance", "T", "Tolerance to use in considering duplicate vertical locations at boundary vertices", GH_ParamAccess.item, 6);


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
            // Filled from the Bay Gap input and handed to every bay strategy built below.
            var bayLeg = 2.0;
            var includeVerticals = true;
            var bayPatternIndex = 0;
            var userPoints = new List<Point3d>();
            var memberSetupGoo = new GH_MemberSetup();
            double boundaryVertexTolerance = 6.0;

            // Results are ignored: absent inputs keep the values set above, and an empty point
            // list stays empty.
            DA.GetData(0, ref maxBayWidth);
            DA.GetData(1, ref minBayWidth);
            DA.GetData(2, ref bayLeg);
            DA.GetData(3, ref includeVerticals);
            DA.GetData(4, ref bayPatternIndex);
            DA.GetDataList(5, userPoints);
            DA.GetData(6, ref memberSetupGoo);
            DA.GetData(7, ref boundaryVertexTolerance);



            // Index 0 alternates DownRight then UpRight, 1 reverses that order, 2 uses DownRight
            // for every bay and 3 uses UpRight. Any other value, such as 7 or -1, falls back to
            // the same pattern as 0. Minimum bay width goes to the pattern, not to TrussFill.
            TrussBayPattern bayPattern = bayPatternIndex switch
            {
                0 => new Alternate(new DownRight(bayLeg), new UpRight(bayLeg), minBayWidth),
                1 => new Alternate(new UpRight(bayLeg), new DownRight(bayLeg), minBayWidth),
                2 => new AllSame(new DownRight(bayLeg), minBayWidth),
                3 => new AllSame(new UpRight(bayLeg), minBayWidth),
                _ => new Alternate(new DownRight(bayLeg), new UpRight(bayLeg), minBayWidth),
            };

            
            // A null setup from the goo falls back to a default MemberSetup.
            var memberSetup = memberSetupGoo.Value ?? new MemberSetup();

            // Maximum bay width goes to the constructor. The verticals flag, the tolerance and the
            // user points, converted from Rhino points to STUDIO points, are set through
            // initializers.
            return new TrussFill(maxBayWidth, bayPattern, memberSetup)
            {
                IncludeVerticals = includeVerticals,
                UserPoints = userPoints.Select(p => p.ToStudioPoint3d()).ToList(),
                BoundaryVertexTolerance = boundaryVertexTolerance
            };
        }
    }
}
