/*
 * Component that builds a Boundable3d.Relative point generator from a direction plus along and
 * normal justifications and offsets, and outputs it as a plain point generator. According to the
 * input descriptions, justifications are fractions from 0 to 1 of the object's bounding rectangle
 * in the view plane, while offsets are absolute distances in the same two directions.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNexGH.Drawing.Points.Generic
{
    public class Relative_Component : STUDIOLicensedComponent
    {
        #region Basic Boilerplate

        public Relative_Component()
          : base("[Boundable3d] Relative", "Relative", "Gets a point relative to the object's boudning rectangle in the view plane",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "direction", GH_ParamAccess.item);
            // The defaults of 0.5 and 0.0 place the point midway along the direction and sideways,
            // with no offset, when inputs are left at their defaults.
            pManager.AddNumberParameter("Along Justification", "AJ", "Relative location (0 to 1) of point in the direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Along Offset", "AO", "Absolute offset of the point in the direction", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Normal Justification", "NJ", "Relative location (0 to 1) of point in the normal/sideways direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Normal Offset", "NO", "Absolute offset of the point in the normal/sideways direction", GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generator", "PG", "Point Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// Every GetData must succeed or the method returns without output; inputs with registered
        /// defaults still supply those values. Input 2, Along Offset, is read into relativeOffset
        /// and input 4, Normal Offset, into absoluteOffset. The constructor receives the five
        /// values in input order.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d direction = Vector3d.Unset;
            double alongJustification = 0.5;
            double relativeOffset = 0;
            double normalJustification = 0.5;
            double absoluteOffset = 0;
            if (!DA.GetData(0, ref direction)) return;
            if (!DA.GetData(1, ref alongJustification)) return;
            if (!DA.GetData(2, ref relativeOffset)) return;
            if (!DA.GetData(3, ref normalJustification)) return;
            if (!DA.GetData(4, ref absoluteOffset)) return;

            // The direction is converted to the library vector type and reduced to 2d for the view
            // plane.
            Boundable3d.Relative generator =
                new(direction.ToStudioVector3d().To2d(), alongJustification, relativeOffset, normalJustification, absoluteOffset);
            DA.SetData(0, new GH_PointGenerator(generator));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("F736C830-6A22-498D-AED4-A45CC740F4FB");
    }
}
