/*
 * Creates a leader drawing generator and passes its inputs to LeaderFactory. The inputs are point
 * generators, text, text height, an offset direction and distance, justification indices, and
 * start and end extensions. Every input except the point list is optional and falls back to the
 * values set at the top of CreateBase. The generic base class adds the style and condition inputs
 * after the nine declared here.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNexGH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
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
    public class Leader_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Equals the nine registered inputs, so the first decorator input sits at index 9.
        /// </summary>
        protected override int BaseInputCount => 9;

        public override GH_Exposure Exposure => GH_Exposure.primary;


        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new System.Guid("6C87465A-E113-417F-8C19-558B0136775B");

        public Leader_Component() : base("[Generic] Leader", "Leader", "Creates a leader from a point generator.", "RenraNex.Drawings", "Generic") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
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
            var Points = new List<GH_PointGenerator>();
            var Text = "Leader";
            // These values apply when the matching input is absent: text height 2, offset 6 along
            // the world X axis, both justifications 0, and no extensions.
            var TextHeight = 2.0;
            var OffsetDir = Vector3d.XAxis;
            var Offset = 6.0;
            int Hjust_index = 0;
            int Vjust_index = 0;
            var StartExt = 0.0;
            var EndExt = 0.0;

            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list) =>
                list.Where(x => x?.Value != null).Select(pt => pt.Value);

            // Without a readable point list no generator can be built, so null is returned. The
            // later reads leave these values in place when they fail.
            if (!DA.GetDataList(0, Points)) return null;
            DA.GetData(1, ref Text);
            DA.GetData(2, ref TextHeight);
            DA.GetData(3, ref OffsetDir);
            DA.GetData(4, ref Offset);
            DA.GetData(5, ref Hjust_index);
            DA.GetData(6, ref Vjust_index);
            DA.GetData(7, ref StartExt);
            DA.GetData(8, ref EndExt);

            // The integers are cast straight to the enums, so each input is taken as the enum's
            // underlying number. The default 0 selects whichever member has the value zero.
            HorizontalJustification hjust = (HorizontalJustification)Hjust_index;
            VerticalJustification vjust = (VerticalJustification)Vjust_index;

            try
            {
                // The argument order differs from the input order: offset comes before text height
                // here. The offset direction is converted to a studio vector and reduced to 2D
                // before the call.
                return LeaderFactory.Create(UnwrapPts(Points), Text, OffsetDir.ToStudioVector3d().To2d(), Offset, TextHeight, hjust, vjust, StartExt, EndExt);
            }
            catch (System.Exception e)
            {
                // Errors thrown by the factory are reported on the component, and the output
                // becomes null.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
