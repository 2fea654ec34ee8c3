/*
 * Two Grasshopper params for point generator goo, one non-generic and one closed over T. Both sit
 * in the quarternary palette section and have no icon.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params.Base;
using System;
using System.ComponentModel.Design;

namespace STUDIO.GH.Params
{
    public class PointGenerator_Param : GH_Param<GH_PointGenerator>
    {
        public PointGenerator_Param() : base("PointGenerator", "PG", "Point Generator", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.quarternary; }
        public override Guid ComponentGuid { get => new Guid("28352c0f-7816-4cf6-bcc8-2f62e6e65134"); }
        protected override System.Drawing.Bitmap Icon => null;
    }

    public class PointGenerator_Param<T> : GH_Param<GH_PointGenerator<T>>
    {

        /// <summary>
        /// The name and description include T's short type name; for example, T = Point3d gives the
        /// name "PointGenerator&lt;Point3d&gt;".
        /// </summary>
        public PointGenerator_Param()
        : base("PointGenerator<" + typeof(T).Name + ">",
              "PG",
              "Point Generator for " + typeof(T).Name,
              "RenraNex",
              "00_Params",
              GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.quarternary; }
        /// <summary>
        /// Every closed form of this generic param returns this same GUID.
        /// </summary>
        public override Guid ComponentGuid { get => new Guid("dd5f42c1-a2ae-4f84-850e-74d097724cce"); }
        protected override System.Drawing.Bitmap Icon => null;
    }
}
