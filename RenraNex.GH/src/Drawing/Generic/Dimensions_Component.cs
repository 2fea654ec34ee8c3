/*
 * Grasshopper component that builds a dimensioning drawing generator. Its inputs are a list of
 * point generators, an optional origin generator, an optional dimension generator and an optional
 * direction. CreateBase reads these four inputs, fills in defaults for missing ones, and hands
 * them to DimensionsFactory. BaseInputCount tells the shared base class where its style and
 * condition inputs begin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Drawing.Generic
{
    public class Dimensions_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// This must equal the number of inputs registered below. The base class subtracts it from
        /// a parameter index to choose the style (0) or condition (1) input, so index 4 maps to
        /// Style and index 5 to Condition.
        /// </summary>
        protected override int BaseInputCount => 4;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D38608A3-CAFF-4094-9F7A-37629B050F70");

        public Dimensions_Component()
            : base(
                "[Generic] Dimensions",
                "Dims",
                "Creates a dimensioning generator.",
                "RenraNex.Drawings",
                "Generic")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new PointGenerator_Param(),
                "Point Generators",
                "P",
                "Point generators",
                GH_ParamAccess.list);
            pManager.AddParameter(
                new PointGenerator_Param(),
                "Origin (opt)",
                "O",
                "Optional origin point generator",
                GH_ParamAccess.item);
            pManager.AddParameter(
                new DimGenerator_Param(),
                "Dim Generator",
                "D",
                "Dimension generator",
                GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "V", "Dimension direction (2D)", GH_ParamAccess.item);

            // Origin, dimension generator and direction are optional; CreateBase keeps its
            // defaults for any of them left empty.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var pointGens = new List<GH_PointGenerator>();
            var origin = new GH_PointGenerator();
            var dimGen = new GH_DimGenerator();
            // The default direction is the world X axis, kept when input 3 is empty.
            var dir = new Vector3d(1, 0, 0); // default

            // The point generator list is the only required input; with no data no generator is
            // built and null is returned.
            if (!DA.GetDataList(0, pointGens))
                return null;
            DA.GetData(1, ref origin);
            // Likewise a missing dimension generator or direction keeps the defaults above.
            DA.GetData(2, ref dimGen);
            DA.GetData(3, ref dir);

            // Drops null wrappers and wrappers without a value before the points reach the
            // factory.
            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list)
                => list.Where(p => p?.Value != null).Select(t => t.Value);

            var originObj = origin?.Value;
            var dimObj = dimGen.Value;
            
            // When no dimension generator arrives, a Ticks generator is built in the active
            // project's length units with left/top justification and the other arguments fixed as
            // written.
            if (dimObj == null)
            {
                dimObj = new Ticks(RenraNex.Projects.RenraNexProject.ActiveProject.LengthUnits, HorizontalJustification.Left, VerticalJustification.Top, 2, null);
            }

            // The Rhino vector is converted to the library's vector type and reduced to 2D before
            // it is passed to the factory.
            var direction = dir.ToStudioVector3d().To2d();
            try
            {
                return DimensionsFactory.Create(
                    UnwrapPts(pointGens),
                    dimObj,
                    direction,
                    originObj);
            }
            catch (System.Exception e)
            {
                // Factory exceptions become a component error message, and null is returned
                // instead of letting the exception escape.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
