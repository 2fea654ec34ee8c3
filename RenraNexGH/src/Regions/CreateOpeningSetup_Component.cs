/*
 * Builds a jambs-and-headers opening setup from a jamb angle threshold, an optional header
 * strategy, jack and jamb stud member types, a jamb count and a half-edge-list condition. Every
 * input is optional. SolveInstance starts from defaults or empty wrappers, overwrites whatever
 * inputs are present, and copies the values into a JambsAndHeadersOpeningSetup. Member types
 * become their ids, and Guid.Empty stands for none. The header strategy is attached only when one
 * is supplied, after a check that it is an IHeaderStrategy.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;
using System.Windows.Forms;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.DivideStrategies.Openings;
using RenraNex.Regions.FillStrategies.Header;

namespace RenraNexGH.Regions
{
    public class CreateOpeningSetup_Component : STUDIOLicensedComponent
    {
        public CreateOpeningSetup_Component() : base("Create Opening Setup", "Opening",
            "Create an opening setup for use with Openings Strategy", "RenraNex",
            "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 30 is repeated in SolveInstance, so both places must change together.
            pManager.AddNumberParameter("JambThreshold", "T", 
                "Angle an edge must be within vertical in order to generate a jamb", GH_ParamAccess.item, 30);
            pManager.AddParameter(new RegionStrategy_Param(), "Header Strategy", "H",
                "Optional Header Strategy", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "JackStudType", "Jk", "Member type for optional jack stud", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "JambStudType", "Jm", "Member type for additional jamb studs", GH_ParamAccess.item);
            pManager.AddIntegerParameter("JambCount", "N", "Number of jamb studs", GH_ParamAccess.item, 1);
            pManager.AddParameter(new Condition_Param<HalfEdgeList<Point2d, Line2d>>(),
                "Condition", "C", "Condition", GH_ParamAccess.item);

            // All six inputs are optional, so a solve with no wires still outputs a setup built
            // from the defaults.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new OpeningSetup_Param(), "Opening Setup", "O", "Opening setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These locals keep their starting values when an input is absent, because GetData
            // leaves the ref untouched if there is no data.
            double jambThreshold = 30;
            GH_RegionStrategy ghHeaderStrat = new GH_RegionStrategy();
            GH_MemberType jackStudType = new GH_MemberType();
            GH_MemberType jambStudType = new GH_MemberType();
            int jambCount = 1;
            // The condition wrapper is passed as it stands to the setup constructor, whether or
            // not a condition was supplied.
            GH_Condition<HalfEdgeList<Point2d,Line2d>> ghCondition = new GH_Condition<HalfEdgeList<Point2d, Line2d>>();
            
            DA.GetData(0, ref jambThreshold);
            DA.GetData(1, ref ghHeaderStrat);
            DA.GetData(2, ref jackStudType);
            DA.GetData(3, ref jambStudType);
            DA.GetData(4, ref jambCount);
            DA.GetData(5, ref ghCondition);
            

            JambsAndHeadersOpeningSetup openingSetup =
                new JambsAndHeadersOpeningSetup(ghCondition.Value)
                {
                    JambThreshold = jambThreshold,
                    JackMemberTypeId = jackStudType.Value?.Id ?? Guid.Empty,
                    JambMemberTypeId = jambStudType.Value?.Id ?? Guid.Empty,
                    JambCount = jambCount
                };

            // A header strategy is set only when the input holds a value. Otherwise HeaderStrategy
            // keeps whatever the setup starts with.
            if (ghHeaderStrat.Value != null)
            {
                IHeaderStrategy headerStrat = ghHeaderStrat.Value as IHeaderStrategy;
                // A strategy of the wrong type adds an error, but execution goes on.
                // HeaderStrategy is then set to null and the setup is still output.
                if (headerStrat == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Header Strategy must be an IHeaderStrategy");
                }
                openingSetup.HeaderStrategy = headerStrat;
            }

            DA.SetData(0, new GH_OpeningSetup(openingSetup));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A1B95985-3D7D-4F1A-A795-B5F5F5898BE2");
    }
}
