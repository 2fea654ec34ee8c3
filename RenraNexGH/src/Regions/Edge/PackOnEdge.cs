/*
 * Turns a single pack into a PackOnEdge edge strategy, with the shared condition and attribute
 * decorator inputs after its one fixed input. Unlike MemberOnEdge, its input is required. When no
 * pack is supplied, CreateBase returns null instead of a strategy.
 */
#region Usings

using System;
using RenraNexGH.Base;

// ReSharper disable ArrangeNamespaceBody

#endregion Usings

namespace RenraNexGH.Regions.Edge
{
    public class PackOnEdge : EdgeStrategyComponentBase
    {
        /// <summary>
        /// With one fixed input, the decorator slots start at parameter index 1.
        /// </summary>
        protected override int BaseInputCount => 1;

        #region Overrides of DocumentObject

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.tertiary;

        #endregion Overrides of DocumentObject

        #region Implementation of BaseGrasshopperComponent

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D400846D-5092-4A70-9CB8-91C4A7A5E4EB");

        #endregion Implementation of BaseGrasshopperComponent

        #region Constructors

        public PackOnEdge() : base("[Edge] Pack On Edge", "PackEdge", "Adds a pack to an edge of a region", "RenraNex", "04_Regions")
        {
        }

        #endregion Constructors

        #region Overrides of EdgeStrategyComponentBase

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Pack_Param(), "Pack", "P", "Pack", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override RenraNex.Regions.Strategies.Edge.IEdgeStrategy CreateBase(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_Pack _Pack = new RenraNex.GH.Core.Params.GH_Pack();

            // Without a pack, no strategy is built, and the null is returned to the base class.
            if (!DA.GetData(0, ref _Pack))
            {
                return null;
            }

            // The pack value is passed on as received, with no default substituted.
            return new RenraNex.Regions.Strategies.Edge.PackOnEdge(_Pack.Value);
        }

        #endregion Overrides of EdgeStrategyComponentBase
    }
}
