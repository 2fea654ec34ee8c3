/*
 * Component that builds a MemberDims point generator from a direction plus justification and
 * offset settings, and outputs it as a plain point generator. It derives from
 * STUDIOLicensedComponent directly, so it has no decorator inputs and does its own solving in
 * SolveInstance. Only the direction is required; the four other inputs are optional and fall back
 * to their registered defaults.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Drawings.Points.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNexGH.Drawing.Points.Assemblies
{
    public class MemberDims_Component : STUDIOLicensedComponent
    {
        #region Basic Boilerplate

        public MemberDims_Component()
          : base("[Planar Assembly] Member Dims", "MemDim", "Draws dimensions for members in a direction",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Dim Direction", "D", "2D direction relative to the assembly plane", GH_ParamAccess.item);
            // The defaults are stored as the integer values of the enum members, and SolveInstance
            // casts the incoming integer back to the enum.
            pManager.AddIntegerParameter("X Justification", "X", "X Justificatione on members. 0 = Left, 1 = Center, 2 = Right.",
                GH_ParamAccess.item, (int)XJustification.Center);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justificatione on members. 0 = Bottom, 1 = Middle, 2 = Top.", GH_ParamAccess.item,
                (int)YJustification.Bottom);
            pManager.AddNumberParameter("Dim Justification", "J", "Justification of dimensions normal to dim direction", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("Dim Offset", "O", "Offset of dimensions normal to dim direction", GH_ParamAccess.item, 0);
            // Indices 1 to 4 are marked optional; index 0, the direction, stays required.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generator", "PG", "Point Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// Without a direction the method returns before setting any output. The remaining GetData
        /// calls ignore their results, so each local keeps its initial value, which matches the
        /// registered default, if no data comes through. The justification integers are cast
        /// directly to the enums, so for example 1 is read as the center option under the mapping
        /// given in the input description.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d dimDirection = Vector3d.Unset;
            int xJustificationInt = (int)XJustification.Center;
            int yJustificationInt = (int)YJustification.Bottom;
            double justification = 1;
            double dimOffset = 0;

            if (!DA.GetData(0, ref dimDirection)) return;
            DA.GetData(1, ref xJustificationInt);
            DA.GetData(2, ref yJustificationInt);
            DA.GetData(3, ref justification);
            DA.GetData(4, ref dimOffset);

            // The 3d vector is converted to the library type and reduced to 2d before
            // construction, as the input describes a direction relative to the assembly plane.
            MemberDims generator = new(dimDirection.ToStudioVector3d().To2d())
            {
                XDimJustification = (XJustification)xJustificationInt,
                YDimJustification = (YJustification)yJustificationInt,
                Justification = justification,
                Offset = dimOffset
            };
            DA.SetData(0, new GH_PointGenerator(generator));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("FE772779-65A5-44D9-8ED4-55A0F50CD632");
    }
}
