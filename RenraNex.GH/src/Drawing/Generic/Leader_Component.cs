/*
 * Grasshopper component that builds a leader drawing generator from a required list of point
 * generators and eight optional settings. These are the text, text height, offset direction and
 * distance, horizontal and vertical justification as integers, and start and end extensions.
 * CreateBase starts from local defaults and overwrites each with whatever its input supplies. It
 * then converts the justification integers to enums and hands everything to LeaderFactory,
 * reporting any factory exception as a component error.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNex.GH.Drawing.Generic
{
    public class Leader_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Nine inputs, so the shared Style and Condition inputs sit at indices 9 and 10.
        /// </summary>
        protected override int BaseInputCount => 9;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("6C87465A-E113-417F-8C19-558B0136775B");

        public Leader_Component()
            : base("[Generic] Leader", "Leader", "Creates a leader from a point generator.", "RenraNex.Drawings", "Generic")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generators", "P", "Point generators", GH_ParamAccess.list);
            pManager.AddTextParameter("Text", "T", "Prefix for the dimension text", GH_ParamAccess.item);
            pManager.AddNumberParameter("Text Height", "H", "Text Height", GH_ParamAccess.item);
            pManager.AddVectorParameter("Offset Direction", "D", "Offset direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "O", "Offset", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Horizontal Justification", "HJ", "Horizontal Justification", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Vertical Justification", "VJ", "Vertical Justification", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Extension", "S", "Start extension", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Extension", "E", "End extension", GH_ParamAccess.item);

            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var pointGens = new List<GH_PointGenerator>();
            // These defaults apply when the matching input is empty: text "Leader", height 2,
            // offset 6 along world X, both justifications 0 and no extensions.
            var text = "Leader";
            var height = 2.0;
            var dir = Vector3d.XAxis;
            var offset = 6.0;
            int horJust = 0, verJust = 0;
            double startExt = 0, endExt = 0;

            // Only the point generator list is required; without it null is returned and nothing
            // else is read.
            if (!DA.GetDataList(0, pointGens)) return null;
            DA.GetData(1, ref text);
            DA.GetData(2, ref height);
            DA.GetData(3, ref dir);
            DA.GetData(4, ref offset);
            DA.GetData(5, ref horJust);
            DA.GetData(6, ref verJust);
            DA.GetData(7, ref startExt);
            DA.GetData(8, ref endExt);

            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list) =>
                list.Where(x => x?.Value != null).Select(x => x.Value);

            // The integers are cast directly to the justification enums, so the inputs must follow
            // each enum's underlying numbering.
            var hor = (HorizontalJustification)horJust;
            var ver = (VerticalJustification)verJust;
            try
            {
                // The argument order differs from the input order: the 2D direction and offset
                // come before the text height.
                return LeaderFactory.Create(
                    UnwrapPts(pointGens),
                    text,
                    dir.ToStudioVector3d().To2d(),
                    offset,
                    height,
                    hor, ver,
                    startExt, endExt);
            }
            catch (System.Exception e)
            {
                // Factory errors surface as a component error message, and no generator is
                // returned.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
