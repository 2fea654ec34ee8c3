/*
 * Assembles a MemberSetup from six optional inputs and outputs it wrapped as GH_MemberSetup. Every
 * input is read without checking success, so unconnected inputs keep the local defaults declared
 * in SolveInstance. Those defaults are no member type, priority 0, no normal, X justification 1
 * and Y justification 0. The connection setup produced by CreateRegionConnectionSetup can feed the
 * last input.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Utility.Display;
using STUDIO.GH;
using STUDIO.GH.Components;
using STUDIO.GH.Extensions.ParamExtensions;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.FileIO;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.MemberGenerators;
using RenraNex.Regions.Strategies.Face.MemberGen;
using static RenraNex.Regions.Related.Assets;
using RenraNex.Regions.Related;
using RenraNex.Regions;
using RenraNex.Regions.Utility;
using System;
using System.Drawing;
using RenraNex.Members;

namespace RenraNexGH.Regions.Main
{
    public class CreateMemberSetup : STUDIOLicensedComponent
    {
        public CreateMemberSetup() : base("Create Member Setup", "MSetup", "Create a region member setup", "RenraNex","04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "MemberType", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item, 0);
            pManager.AddVectorParameter("Normal", "N", "Normal as 2D vector", GH_ParamAccess.item, Vector3d.Unset);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item, 0);
            pManager.AddParameter(new ConnectionSetup_Param(), "Connection Setup", "CS", "Connection Setup", GH_ParamAccess.item);

            // All six inputs are optional, so the component produces a setup even with nothing
            // connected.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IMemberType? memberType = null;
            int priority = 0;
            Vector3d normal = Vector3d.Unset;
            int xjustification = 1;
            int yjustification = 0;
            // GetData may overwrite this wrapper with null. The null case is handled where
            // ConnectionSetup is assigned.
            GH_ConnectionSetup? connectionSetup = new GH_ConnectionSetup();


            // Each read ignores its result, leaving the initial value in place when an input is
            // empty.
            DA.GetData(0, ref memberType);
            DA.GetData(1, ref priority);
            DA.GetData(2, ref normal);
            DA.GetData(3, ref xjustification);
            DA.GetData(4, ref yjustification);
            DA.GetData(5, ref connectionSetup);


            // Any missing input maps to a neutral value here. No member type gives Guid.Empty, an
            // unset normal gives a null Normal, and a missing connection setup gives null.
            var setup = new MemberSetup()
            {
                MemberTypeId = memberType?.Id ?? Guid.Empty,
                Priority = priority,
                Normal = normal == Vector3d.Unset ? null : normal.ToStudioVector3d().To2d(),
                XJustification = (RenraNex.Members.XJustification)xjustification,
                YJustification = (RenraNex.Members.YJustification)yjustification,
                ConnectionSetup = connectionSetup?.Value,
            };

            DA.SetData(0, new GH_MemberSetup(setup));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8BB09862-138A-471D-8F47-C6D8EA3792A7");
    }
}
