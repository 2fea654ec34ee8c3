/*
 * Supplies a generator that draws rectangles around the extents of operations on a member. It is
 * configured by an operation condition, Y and X coverage lists and an inflation amount. CreateBase
 * reads all four inputs, fills any gaps with defaults and converts the integer lists to
 * justification values. With nothing connected, the condition is a TrueCondition and the coverage
 * spans bottom to top and left to right.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;

using RenraNex.Drawings.Members;
using RenraNex.GH.Base;
using RenraNex.GH.Base.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Operations;

namespace RenraNexGH.Drawing.Members
{
    /// <summary>
    /// Draws a rectangle around the extents of an operation
    /// </summary>
    public class OperationRectangle_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// This count matches the four inputs, which CreateBase reads at indexes 0 to 3.
        /// </summary>
        protected override int BaseInputCount => 4;
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2683E781-4ABB-45FB-9C8B-F967B0319D5B");

        public OperationRectangle_Component() : base("[Member] Operation Rectangle", "OpRect", "Draws a rectangle around the extents of an operation", "RenraNex.Drawings", "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<IOperation>(), "Operation Condition", "C", "Operation Condition" , GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Coverage", "Y", "Y extents to include. 0 = Bottom, 1 = Middle, 2 = Top.", GH_ParamAccess.list);
            pManager.AddIntegerParameter("X Coverage", "X", "X extents to include. 0 = Left, 1 = Center, 2 = Right.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Inflation", "I", "Amount to inflate the rectangle across the member", GH_ParamAccess.item);

            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override STUDIO.Core.Drawings.IDrawingGenerator<RenraNex.Members.Member> CreateBase(IGH_DataAccess DA)
        {
            GH_Condition<IOperation> condition = new GH_Condition<IOperation>();
            List<int> yCoverage = new();
            List<int> xCoverage = new();
            double inflation = 0;

            DA.GetData(0, ref condition);
            DA.GetDataList(1, yCoverage);
            DA.GetDataList(2, xCoverage);
            DA.GetData(3, ref inflation);

            // A null condition value is replaced by a TrueCondition instead of being passed on as
            // null.
            STUDIO.Core.Conditions.ICondition<IOperation> finalCondition = (STUDIO.Core.Conditions.ICondition<IOperation>)condition.Value ?? new TrueCondition<IOperation>();
            // Each integer is cast to the enum as given. The input descriptions map 0, 1 and 2 to
            // Bottom, Middle and Top for Y, and to Left, Center and Right for X. For example, a Y
            // input of [0, 2] becomes [Bottom, Top].
            List<RenraNex.Members.YJustification> finalYCoverage = yCoverage.Select(x => (RenraNex.Members.YJustification)x).ToList();
            List<RenraNex.Members.XJustification> finalXCoverage = xCoverage.Select(x => (RenraNex.Members.XJustification)x).ToList();

            // An empty Y list, as when the input is unconnected, defaults to bottom and top, which
            // covers the full member height in the same way the X default covers the width.
            if (finalYCoverage.Count == 0) { finalYCoverage = new List<RenraNex.Members.YJustification>(2) { RenraNex.Members.YJustification.Bottom, RenraNex.Members.YJustification.Top }; }
            // An empty X list defaults to the left and right, which spans the full member width.
            if (finalXCoverage.Count == 0) { finalXCoverage = new List<RenraNex.Members.XJustification>(2) { RenraNex.Members.XJustification.Left, RenraNex.Members.XJustification.Right }; }

            // Inflation stays 0 when unconnected, leaving the rectangle at the covered extents.
            return new OperationRectangle()
            {
                Condition = finalCondition,
                YCoverage = finalYCoverage,
                XCoverage = finalXCoverage,
                Inflation = inflation
            };
        }
    }
}
