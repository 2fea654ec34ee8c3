/*
 * Builds a generator that draws rectangles around operations on a member. It reads an operation
 * condition, the Y and X extents to cover, and an inflation amount, fills in defaults for anything
 * left empty, and passes the result to a new OperationRectangle.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Drawings;
using STUDIO.GH.Params;
using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Drawings = RenraNex.Drawings.Members;

namespace RenraNex.GH.Drawing.Members
{
    public class OperationRectangle_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Equals the four inputs registered below.
        /// </summary>
        protected override int BaseInputCount => 4;
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2683E781-4ABB-45FB-9C8B-F967B0319D5B");

        public OperationRectangle_Component() : base(
            name: "[Member] Operation Rectangle",
            nickname: "OpRect",
            description: "Draws a rectangle around the extents of an operation",
            category: "RenraNex.Drawings",
            subCategory: "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<IOperation>(), "Operation Condition", "C", "Operation Condition", GH_ParamAccess.item);
            // Coverage is read as a list, so several extents can be combined, for example Y = [0,
            // 2] for Bottom and Top.
            pManager.AddIntegerParameter("Y Coverage", "Y", "Y extents to include. 0 = Bottom, 1 = Middle, 2 = Top.", GH_ParamAccess.list);
            pManager.AddIntegerParameter("X Coverage", "X", "X extents to include. 0 = Left, 1 = Center, 2 = Right.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Inflation", "I", "Amount to inflate the rectangle across the member", GH_ParamAccess.item);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }
        protected override IDrawingGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            var condition_gh = new GH_Condition<IOperation>();
            var yCoverage_gh = new List<int>();
            var xCoverage_gh = new List<int>();
            double inflation = 0;

            DA.GetData(0, ref condition_gh);
            DA.GetDataList(1, yCoverage_gh);
            DA.GetDataList(2, xCoverage_gh);
            DA.GetData(3, ref inflation);

            // With no condition supplied, a TrueCondition is used instead of passing a null Value
            // on.
            var condition = condition_gh.Value ?? new TrueCondition<IOperation>();
            // Each integer is cast directly to the justification enum without a range check, so
            // the input descriptions' numbering is what selects the extent.
            var coverageY = yCoverage_gh.Select(x => (YJustification)x).ToList();
            var coverageX = xCoverage_gh.Select(x => (XJustification)x).ToList();

            // An empty list means the input was not given. Y then spans Bottom to Top and X spans
            // Left to Right, so the rectangle covers the operation's full extents. Giving only [1]
            // for Y restricts it to Middle.
            if (coverageY.Count == 0)
                coverageY = new List<YJustification>(2) { YJustification.Bottom, YJustification.Top };
            if (coverageX.Count == 0)
                coverageX = new List<XJustification>(2) { XJustification.Left, XJustification.Right };

            return new Drawings.Members.OperationRectangle()
            {
                Condition = condition,
                YCoverage = coverageY,
                XCoverage = coverageX,
                Inflation = inflation
            };
        }
    }
}
