/*
 * Grasshopper component that builds a MemberCreatorEdgeSetup for use with the Edges strategy. It
 * pairs a MemberBuilder, which holds a member type id and a priority, with an optional half-edge
 * condition and the Extend flag. Every input is optional, so an edge setup is output even with
 * nothing connected, and defaults fill in for any missing input.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using RenraNex.Members;
using RenraNex.Regions.BoundaryStrategies.Edges;
using System;
using STUDIO.Core.Geometry;

namespace RenraNexGH.Regions
{
    public class CreateEdgeSetup_Component : STUDIOLicensedComponent
    {
        public CreateEdgeSetup_Component() : base("Create Edge Setup", "Edge", "Create an edge setup for use with Edges Strategy", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "Member type", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item, 0);
            // Extend is applied as the setup's ExtendConcave flag.
            pManager.AddBooleanParameter("Extend", "X", "Extend edge into its incident face", GH_ParamAccess.item, false);
            pManager.AddParameter(new Condition_Param<IHalfEdge<Point2d, Line2d>>(), "Condition", "C", "Condition", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new EdgeSetup_Param(), "Edge Setup", "E", "Edge setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberType mt = new GH_MemberType();
            Int32 priority = 0;
            bool extend = false;
            GH_Condition<IHalfEdge<Point2d, Line2d>> condition = new GH_Condition<IHalfEdge<Point2d, Line2d>>();
            

            // The return values are ignored. A missing input keeps the default set above, so with
            // nothing wired the priority is 0 and extend is false.
            DA.GetData(0, ref mt);
            DA.GetData(1, ref priority);
            DA.GetData(2, ref extend);
            DA.GetData(3, ref condition);

            // With no member type connected, mt.Value is null and the builder's MemberTypeId
            // becomes Guid.Empty. condition.Value is passed as is, so an unconnected condition
            // gives the value of a default-constructed GH_Condition.
            var edgeSetup = new MemberCreatorEdgeSetup(new MemberBuilder() { MemberTypeId = mt.Value?.Id ?? Guid.Empty, Priority = priority }, condition.Value) { ExtendConcave = extend };

            DA.SetData(0, new GH_EdgeSetup(edgeSetup));

        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("47AC6746-37CA-4EFC-B9E4-4DB66F02B8BD");
    }
}
