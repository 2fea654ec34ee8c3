/*
 * Provides a component that builds a MemberDims point generator from a dimension direction plus
 * justification and offset settings. It derives directly from STUDIOLicensedComponent rather than
 * a decorated base, so it has no condition input, and it outputs the non-generic point generator
 * type. Only the direction is required; the other four inputs are optional and fall back to the
 * same defaults registered for them.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Drawings.Points.Assemblies;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Drawing.Points.Assemblies
{
    public class MemberDims_Component : STUDIOLicensedComponent
    {
        public MemberDims_Component() : base("[Planar Assembly] Member Dims", "MemDim", "Draws dimensions for members in a direction",
            "RenraNex.Drawings", "Point")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Dim Direction", "D", "2D direction relative to the assembly plane", GH_ParamAccess.item);
            pManager.AddIntegerParameter("X Justification", "X", "X Justificatione on members. 0 = Left, 1 = Center, 2 = Right.", GH_ParamAccess.item, (int)XJustification.Center);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justificatione on members. 0 = Bottom, 1 = Middle, 2 = Top.", GH_ParamAccess.item, (int)YJustification.Bottom);
            pManager.AddNumberParameter("Dim Justification", "J", "Justification of dimensions normal to dim direction", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Dim Offset", "O", "Offset of dimensions normal to dim direction", GH_ParamAccess.item, 0);
            // Index 0, the direction, stays required; SolveInstance stops without output when it
            // is missing.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generator", "PG", "Point Generator", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The locals repeat the registered defaults, so a failed read on an optional input
            // keeps the default value.
            Vector3d direction = Vector3d.Unset;
            int xJustification = (int)XJustification.Center;
            int yJustification = (int)YJustification.Bottom;
            double justification = 1;
            double offset = 0;
            // Without a direction, no generator is built and output 0 is left unset.
            if (!DA.GetData(0, ref direction)) return;
            DA.GetData(1, ref xJustification);
            DA.GetData(2, ref yJustification);
            DA.GetData(3, ref justification);
            DA.GetData(4, ref offset);
            // The integers are cast directly to the justification enums, so an X input of 2
            // becomes (XJustification)2; the direction vector is converted to a 2d vector before
            // the generator receives it.
            MemberDims generator = new MemberDims(direction.ToStudioVector3d().To2d())
            {
                XDimJustification = (XJustification)xJustification,
                YDimJustification = (YJustification)yJustification,
                Justification = justification,
                Offset = offset
            };
            DA.SetData(0, new GH_PointGenerator(generator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("FE772779-65A5-44D9-8ED4-55A0F50CD632");
    }
}
