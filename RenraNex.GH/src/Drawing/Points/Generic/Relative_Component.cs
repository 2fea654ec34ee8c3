/*
 * Provides a component that builds a Boundable3d.Relative point generator, which per its
 * description places a point relative to an object's bounding rectangle in the view plane. Five
 * inputs give a direction, then a relative justification and an absolute offset along it, then the
 * same pair sideways. Every input is read with an early return, so the generator is built only
 * when all five values are available.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Drawing.Points.Generic
{
    public class Relative_Component : STUDIOLicensedComponent
    {
        public Relative_Component() : base("[Boundable3d] Relative", "Relative", "Gets a point relative to the object's boudning rectangle in the view plane",
            "RenraNex.Drawings", "Point")
        { }
        public override GH_Exposure Exposure => GH_Exposure.primary;


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "direction", GH_ParamAccess.item);
            // The justification and offset inputs carry defaults of 0.5 and 0, so they still
            // supply data when left unconnected; only the direction has no default.
            pManager.AddNumberParameter("Along Justification", "AJ", "Relative location (0 to 1) of point in the direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Along Offset", "AO", "Absolute offset of the point in the direction", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Normal Justification", "NJ", "Relative location (0 to 1) of point in the normal/sideways direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Normal Offset", "NO", "Absolute offset of the point in the normal/sideways direction", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generator", "PG", "Point Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d direction = Vector3d.Unset;
            double alongJustification = 0.5;
            double alongOffset = 0;
            double normalJustification = 0.5;
            double normalOffset = 0;
            // Any failed read stops the solve with no output; each successful read overwrites the
            // initial value set above.
            if (!DA.GetData(0, ref direction)) return;
            if (!DA.GetData(1, ref alongJustification)) return;
            if (!DA.GetData(2, ref alongOffset)) return;
            if (!DA.GetData(3, ref normalJustification)) return;
            if (!DA.GetData(4, ref normalOffset)) return;
            // The direction is reduced to a 2d vector before being passed, and the four numbers
            // follow in input order, so reordering inputs would change their meanings in the
            // generator.
            Boundable3d.Relative generator = new Boundable3d.Relative(direction.ToStudioVector3d().To2d(), alongJustification, alongOffset, normalJustification, normalOffset);
            DA.SetData(0, new GH_PointGenerator(generator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("F736C830-6A22-498D-AED4-A45CC740F4FB");
    }
}
