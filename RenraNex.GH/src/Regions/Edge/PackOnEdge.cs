/*
 * Configures an edge strategy that adds a pack to a region edge from a single required pack input,
 * building the base strategy for the shared edge strategy component base.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using STUDIO.GH.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Edge;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Edge
{
    public class PackOnEdge : EdgeStrategyComponentBase
    {
        /// <summary>
        /// Matches the single pack input registered below.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("D400846D-5092-4A70-9CB8-91C4A7A5E4EB");

        public PackOnEdge() : base("[Edge] Pack On Edge", "PackEdge", "Adds a pack to an edge of a region", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
        }

        protected override IEdgeStrategy CreateBase(IGH_DataAccess DA)
        {
            GH_Pack goo = new GH_Pack();
            // The pack input is required; when it cannot be read, CreateBase returns null instead
            // of a strategy.
            if(!DA.GetData(0, ref goo))
            {
                return null;
            }

            // Fully qualified because the bare name PackOnEdge resolves to this component class.
            return new RenraNex.Regions.Strategies.Edge.PackOnEdge(goo.Value);
        }
    }
}
