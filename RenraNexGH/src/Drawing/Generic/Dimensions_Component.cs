/*
 * Builds a dimensioning drawing generator from a list of point generators, an optional origin
 * generator, an optional dimension template and a direction vector, handing construction to
 * DimensionsFactory. The generic base class supplies the style and condition inputs that come
 * after the four declared here.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNexGH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;


namespace RenraNexGH.Drawing.Generic
{
    public class Dimensions_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Matches the four inputs registered below, so decorator inputs are numbered from index 4.
        /// </summary>
        protected override int BaseInputCount => 4;

        public override GH_Exposure Exposure => GH_Exposure.primary;


        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new System.Guid("D38608A3-CAFF-4094-9F7A-37629B050F70");

        public Dimensions_Component() : base("[Generic] Dimensions", "Dims", "Creates a dimensioning generator.", "RenraNex.Drawings", "Generic") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generators", "P", "Point generators", GH_ParamAccess.list);
            pManager.AddParameter(new PointGenerator_Param(), "Origin (opt)", "O", "Optional origin point generator", GH_ParamAccess.item);
            pManager.AddParameter(new DimGenerator_Param(), "Dim Generator", "D", "Dimension generator", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "V", "Dimension direction (2D)", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var pointGenerators = new List<GH_PointGenerator>();
            var origin = new GH_PointGenerator();
            var gen = new GH_DimGenerator();
            // X axis default, used when the optional direction input is absent.
            var dir = new Vector3d(1, 0, 0);

            // An unreadable or empty point list ends the build with null. The other inputs are
            // optional and keep their initial values when their reads fail.
            if (!DA.GetDataList(0, pointGenerators)) return null;
            DA.GetData(1, ref origin);
            DA.GetData(2, ref gen);
            DA.GetData(3, ref dir);

            IPointGenerator originPt = origin?.Value;
            // Without a connected template, a default Ticks generator justified left and top is
            // used.
            IDimGenerator template = gen?.Value ?? new Ticks(
                HorizontalJustification.Left,
                VerticalJustification.Top,
                2,
                null);

            var vec2d = dir.ToStudioVector3d().To2d();

            // Drops null wrappers and wrappers with null values, so the factory only sees actual
            // generators.
            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list) =>
                list.Where(p => p?.Value != null).Select(t => t.Value);

            try
            {
                return DimensionsFactory.Create(UnwrapPts(pointGenerators), template, vec2d, originPt);
            }
            catch (System.Exception e)
            {
                // Factory exceptions are shown as an error on the component instead of escaping
                // the solve, and null is returned.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
