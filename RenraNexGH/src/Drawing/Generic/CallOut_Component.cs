/*
 * Grasshopper component that turns a list of point generators and a radius into a call-out drawing
 * generator. RegisterInputParams declares the two inputs. CreateBase reads them, drops empty
 * entries and hands the rest to CallOutFactory. If the factory throws, it reports the error on the
 * component and returns null instead of a generator.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Drawing.Generic
{
    public class CallOut_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Two base inputs, matching the point generator list and the radius registered below.
        /// </summary>
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("EC74FE3D-9C80-4804-846D-A925E5A8F6E2");
        public CallOut_Component()
            : base("[Generic] Call Out", "CallOut", "Creates a call out from a point generator.", "RenraNex.Drawings", "Generic")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {

            pManager.AddParameter(new PointGenerator_Param(), "Point Generators", "P", "Point generators", GH_ParamAccess.list);
            // The default of 2 gives the optional radius a value even when nothing is connected.
            pManager.AddNumberParameter("Radius", "R", "Radius", GH_ParamAccess.item, 2);
            pManager[1].Optional = true;
        }

        protected override STUDIO.Core.Drawings.IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            List<GH_PointGenerator> ptGens = new List<GH_PointGenerator>();
            double radius = 2;
            // With no point generators there is nothing to build, so null is returned before the
            // factory runs.
            if (!DA.GetDataList(0, ptGens))
                return null;
            DA.GetData(1, ref radius);

            // Skips both null goo wrappers and wrappers whose Value is null. The query is lazy, so
            // it actually runs inside the try block when the factory enumerates it.
            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list)
            {
                return list.Where(i => i?.Value != null).Select(l => l.Value);
            }
            
            try
            {
                return CallOutFactory.Create(UnwrapPts(ptGens), radius);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return null;
            }
                
        }
    }
}
