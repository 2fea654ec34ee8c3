/*
 * Wraps an existing edge strategy so it can take the decorator inputs that
 * EdgeStrategyComponentBase adds, which are a condition and attributes. CreateBase unwraps the
 * strategy from the incoming goo and passes it on for decoration.
 */
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Edge;
using Grasshopper.Kernel;
using System;
using STUDIO.GH.Params;
using STUDIO.Core.Geometry.Subdivision;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Edge.Decorators;
using STUDIO.Core.Conditions;

namespace RenraNex.GH.Regions.Edge
{
    public class DecorateEdgeStrategy : EdgeStrategyComponentBase
    {
        /// <summary>
        /// There is one base input, so decorator inputs start at index 1. Index 1 maps to the
        /// condition and index 2 to the attributes in the base class.
        /// </summary>
        protected override int BaseInputCount => 1;

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("f047a13a-8b40-4674-94d6-abbee0f494fb");

        public DecorateEdgeStrategy() : base("[Edge] Decorate", "DecEdge", "Adds decorators (coditions, attributes, etc) to an edge strategy", "RenraNex", "04_Regions")
        {
        }

        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EdgeStrategy_Param(), "Edge Strategy", "S", "Edge Strategy", GH_ParamAccess.item);
        }

        protected override IEdgeStrategy CreateBase(IGH_DataAccess DA)
        {
            GH_EdgeStrategy edgeStrategyGoo = new GH_EdgeStrategy();

            // With no incoming strategy there is nothing to decorate, so null is returned. The
            // null-conditional below also covers a null goo after a successful read.
            if (!DA.GetData(0, ref edgeStrategyGoo))
            {
                return null;
            }

            return edgeStrategyGoo?.Value;
        }
    }
}
