/*
 * Builds a ConnectionSetup from four optional conditions on MemberConnectionPair. Each condition
 * covers one connection category: members in the same face, edges in the same face, edges in other
 * faces, and members in other faces. Any input that is missing, or that yields a null wrapper or
 * value, is replaced by a TrueCondition. With nothing connected, the setup therefore holds
 * TrueCondition in all four categories. The result is output as GH_ConnectionSetup, the type
 * CreateMemberSetup accepts on its Connection Setup input.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Utility.Display;
using STUDIO.GH;
using STUDIO.GH.Components;
using STUDIO.GH.Extensions.ParamExtensions;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.FileIO;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Regions.MemberGenerators;
using RenraNex.Regions.Strategies.Face.MemberGen;
using static RenraNex.Regions.Related.Assets;
using RenraNex.Regions.Related;
using RenraNex.Regions;
using RenraNex.Regions.Utility;
using System;
using System.Drawing;

namespace RenraNexGH.Regions.Main
{
    public class CreateRegionConnectionSetup : STUDIOLicensedComponent
    {
        public CreateRegionConnectionSetup() : base("Create Connection Setup", "ConSetup", "Create a region connection setup", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face", "F", "Condition to determine whether to connect with members in the same face.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face Edges", "E", "Condition to determine whether to connect with members on edges in the same face.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Edges", "OE", "Condition to determine whether to connect with members on edges in other faces.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Faces", "OF", "Condition to determine whether to connect with members in other faces.", GH_ParamAccess.item);

            // Every input is optional, and unconnected ones are covered by the TrueCondition
            // fallback in SolveInstance.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionSetup_Param(), "Connection Setup", "CS", "Connection Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each wrapper starts non-null, but GetData may replace it with null. The
            // null-conditional accesses below cover both a null wrapper and a null Value.
            GH_Condition<MemberConnectionPair>? sameFace = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair>? sameFaceEdges = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair>? otherEdges = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair>? otherFaces = new GH_Condition<MemberConnectionPair>();

            // Read results are ignored, because every missing value is replaced when the setup is
            // built.
            DA.GetData(0, ref sameFace);
            DA.GetData(1, ref sameFaceEdges);
            DA.GetData(2, ref otherEdges);
            DA.GetData(3, ref otherFaces);

            // Each property falls back independently. For example, connecting only Other Faces
            // keeps that condition and sets the other three to TrueCondition.
            var setup = new ConnectionSetup()
            {
                SameFace = sameFace?.Value ?? new TrueCondition<MemberConnectionPair>(),
                SameFaceEdges = sameFaceEdges?.Value ?? new TrueCondition<MemberConnectionPair>(),
                OtherEdges = otherEdges?.Value ?? new TrueCondition<MemberConnectionPair>(),
                OtherFaces = otherFaces?.Value ?? new TrueCondition<MemberConnectionPair>(),
            };

            // The output is a single setup item, regardless of how many inputs were connected.
            DA.SetData(0, new GH_ConnectionSetup(setup));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E6D6D03E-658F-4CFE-8635-D061594F396B");
    }
}
