/*
 * Turns a Grasshopper curve, an integer ray-strategy index and an optional member setup into a
 * line member generator for the face strategies. The curve must convert to a STUDIO line, or the
 * component reports an error and outputs nothing. The index selects one of nine ray line
 * strategies through a switch, and any unmatched index falls back to the index 0 strategy. A
 * missing member setup becomes a default MemberSetup, and the core generator is wrapped in
 * GH_MemberGenerator as the single output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Face.MemberGen;
using RenraNex.Regions.Utility;
using System;
using System.Drawing;
using Curve = Rhino.Geometry.Curve;

namespace RenraNexGH.Regions.Face
{
    /// <summary>
    /// Wraps a single line, a ray strategy index and a member setup into a line member generator
    /// for the face strategies.
    /// </summary>
    public class LineMemberGenerator : STUDIOLicensedComponent
    {
        public LineMemberGenerator() : base("Line Member Generator", "LineMG", "Create a line based member generator", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// The order of this list must match the switch in SolveInstance, because the index selects
        /// the strategy.
        /// </summary>
        private static string RayStrategyDescription = "0 = Complete (w/ origin), 1 = Complete (w/o origin), 2 = SpanOrigin, 3 = First Positive (w/ origin), 4 = First Positive (w/o origin), 5 = 2 Positive (w/ origin), 6 = 2 Positive (w/o origin), 7 = 3 Positive (w/ origin), 8 = 3 Positive (w/o origin), ";

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Line", "L", "Line used to generate member", GH_ParamAccess.item);
            // The default of 0 matches the switch's first case, so an unconnected input gives
            // Complete(true).
            pManager.AddIntegerParameter("Ray Strategy", "S", $"Ray strategy used to generate member axis. {RayStrategyDescription}", GH_ParamAccess.item, 0);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup", GH_ParamAccess.item);

            // These indices must stay in step with the GetData indices in SolveInstance, which
            // read strategy from 1 and setup from 2.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberGenerator_Param(), "Member Generator", "MG", "Member Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input Variables
            Curve? curve = null;
            int rayStrategy = 0;
            // If input 2 yields nothing, this empty wrapper stays, and a null Value is replaced by
            // a default MemberSetup further down.
            GH_MemberSetup? memberSetup = new GH_MemberSetup();

            // Only the curve is required; the ray strategy and member setup fall back to defaults.
            if (!DA.GetData(0, ref curve)) return;
            // An index outside 0 to 8, such as 12 or -1, reaches the switch's discard arm and gets
            // Complete(true), the same as 0. An index of 5 gives XPositive(2, true).
            DA.GetData(1, ref rayStrategy);
            DA.GetData(2, ref memberSetup);

            // Line
            var line = curve.ToStudioCurve() as STUDIO.Core.Geometry.Line;
            // The as cast gives null whenever the converted curve is not a STUDIO Line, so any
            // other curve kind stops here.
            if (line == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided curve cannot be converted to a line.");
                return;
            }

            // Ray Line Strategy
            IRayLineStrategy rayLineStrategy = rayStrategy switch
            {
                0 => new Complete(true),
                1 => new Complete(false),
                2 => new SpanOrigin(),
                3 => new FirstPositive(true),
                4 => new FirstPositive(false),
                5 => new XPositive(2, true),
                6 => new XPositive(2, false),
                7 => new XPositive(3, true),
                8 => new XPositive(3, false),
                _ => new Complete(true)
            };

            // Member Setup
            MemberSetup memberSetupValue = memberSetup.Value ?? new MemberSetup();

            // Member Generator
            var generator = new RenraNex.Regions.Strategies.Face.MemberGen.LineMemberGenerator(line, rayLineStrategy, memberSetupValue);
            DA.SetData(0, new GH_MemberGenerator(generator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0FA61B2C-D50D-49DF-AE92-6EB50AD8D002");
    }
}
