/*
 * Wraps a call-out drawing generator as a Grasshopper component. It reads a list of point
 * generators and a radius, drops null entries, and passes the rest to CallOutFactory. Any
 * exception from the factory becomes an error message and a null result.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Drawing_Param = STUDIO.GH.Drawings.Drawing_Param;
using DrawingGenerator_Param = STUDIO.GH.Params.DrawingGenerator_Param;
using PointGenerator_Param = STUDIO.GH.Params.PointGenerator_Param;

namespace RenraNex.GH.Drawing.Generic
{
    public class CallOut_Component : GenericDrawingGeneratorComponentBase
    {
        public CallOut_Component() : base("[Generic] Call Out", "CallOut", "Creates a call out from a point generator.", "RenraNex.Drawings", "Generic") { }

        /// <summary>
        /// Counts the two inputs registered below: the point generator list and the radius.
        /// </summary>
        protected override int BaseInputCount => 2;

        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generators", "P", "Point generators", GH_ParamAccess.list);
            // Radius is optional and falls back to 2.0 when left unconnected.
            pManager.AddNumberParameter("Radius", "R", "Radius", GH_ParamAccess.item, 2.0);
            pManager[1].Optional = true;
        }
        protected override STUDIO.Core.Drawings.IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            List<STUDIO.GH.Params.GH_PointGenerator> ptGenerators = new List<STUDIO.GH.Params.GH_PointGenerator>();
            // Same value as the registered default, so an unconnected radius gives 2.0.
            double rad = 2.0;

            // A missing or empty point generator list yields no generator at all.
            if (!DA.GetDataList(0, ptGenerators))
                return null;
            DA.GetData(1, ref rad);

            IEnumerable<STUDIO.Core.Drawings.Generators.Points.IPointGenerator> UnwrapPts(IEnumerable<STUDIO.GH.Params.GH_PointGenerator> list)
            {
                // Skips both null wrappers and wrappers whose Value is null, so the factory only
                // sees real generators.
                return list.Where(i => i?.Value != null).Select(l => l.Value);
            }

            try
            {
                return STUDIO.Core.Drawings.Generators.CallOutFactory.Create(UnwrapPts(ptGenerators), rad);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return null;
            }
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("EC74FE3D-9C80-4804-846D-A925E5A8F6E2");
    }
}
