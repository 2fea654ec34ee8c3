/*
 * Reads a name, width, height, wall thickness and optional corner radius for a hollow structural
 * section, then checks that width and height are positive. The first four inputs must all be read,
 * in order, before the check runs. The radius keeps 0.25 when it cannot be read. A width or height
 * of zero or less is reported as an error and the method returns.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.GH.Components;


using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.MemberTypes;
using RenraNex.Members;

using LengthUnits = STUDIO.Core.Geometry.Units.LengthUnits;
using RenraNex.Projects;
using RenraNex.Machines;
using RenraNex.Tools;
using RenraNex.Data.HSS.ShapeLibrary;
using STUDIO.Core.Geometry.Units;
using RenraNex.Data.HSS.ShapeLibrary.Shapes;
using RenraNex.Data;

namespace RenraNexGH.Members
{
    public class CreateHSSMemberType_Component : STUDIOLicensedComponent
    {
        #region Constructor
        public CreateHSSMemberType_Component() : base("Create HSS Member Type", "HSS Type", "Create an HSS Member Type", "RenraNex", "01_Members")
        {
        }
        #endregion

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        #region Properties
        #endregion

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Unlike the stud components, Name has no default here, so it must be supplied for
            // SolveInstance to get past index 0.
            pManager.AddTextParameter("Name", "N", "Name of this member type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width of HSS", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height of HSS", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "Wall thickness of HSS", GH_ParamAccess.item);
            // Radius is the only input with a default, 0.25, which matches the initial value of
            // the local in SolveInstance.
            pManager.AddNumberParameter("Radius", "R", "Outside radius at corners", GH_ParamAccess.item, 0.25);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "Stud Member Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var name = "";
            double width = 0;
            double height = 0;
            double materialThickness = 0;
            double radius = 0.25;

            // Get inputs
            if (!DA.GetData(0, ref name))
                return;
            if (!DA.GetData(1, ref width))
                return;
            if (!DA.GetData(2, ref height))
                return;
            if (!DA.GetData(3, ref materialThickness))
                return;
            // The result of this read is ignored, so a failed read leaves radius at 0.25 instead
            // of stopping the solve.
            DA.GetData(4, ref radius);

            // Check variables
            if (width <= 0 || height <= 0)
            {
                // For example, width 4 with height 0 ends here. Thickness and radius are not
                // range-checked.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Dimensions must be larger than 0");
                return;
            }
        }
        #endregion

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E01455D4-684D-4120-9760-E3D9814B19D9");

    }
}
