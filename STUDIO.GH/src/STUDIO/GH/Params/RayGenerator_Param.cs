/*
 * Grasshopper params for ray generator goo, for a generic ray generator closed over T, and for a
 * ray-line strategy. All sit in the quarternary palette section with no icon and take one item at
 * a time.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params.Base;
using System;
using System.ComponentModel.Design;

namespace STUDIO.GH.Params
{
    public class RayGenerator_Param : GH_Param<GH_RayGenerator>
    {
        public RayGenerator_Param() : base("Ray Generator", "RGen", "Ray Generator", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.quarternary; }
        public override Guid ComponentGuid { get => new Guid("5f0a360e-3a8b-4b05-a8b3-fc3e8edd8fdc"); }
        protected override System.Drawing.Bitmap Icon => null;
    }
    public class RayGenerator_Param<T> : GH_Param<GH_RayGenerator<T>>
    {

        /// <summary>
        /// The name embeds T's short name; for example, T = Line gives "Ray Generator&lt;Line&gt;"
        /// and the description "Ray Generator for Line".
        /// </summary>
        public RayGenerator_Param()
        : base("Ray Generator<" + typeof(T).Name + ">",
              "RGen",
              "Ray Generator for " + typeof(T).Name,
              "RenraNex",
              "00_Params",
              GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.quarternary; }
        /// <summary>
        /// This GUID is shared by every T.
        /// </summary>
        public override Guid ComponentGuid { get => new Guid("f0b91ce7-c03d-48bf-93cc-1e261a3fde51"); }
        protected override System.Drawing.Bitmap Icon => null;
    }
    /// <summary>
    /// Carries GH_RayLineStrategy items with the same item access as the generator params.
    /// </summary>
    public class RayLineStrategy_Param : GH_Param<GH_RayLineStrategy>
    {
        public RayLineStrategy_Param() : base("RayLineStrategy", "RLS", "Ray Line Intersection Strategy", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.quarternary; }
        public override Guid ComponentGuid { get => new Guid("65362e70-5d61-4c61-beb4-08425fabc5a9"); }
        protected override System.Drawing.Bitmap Icon => null;
    }
}
