/*
 * Two Grasshopper parameter types for converter values, one for plain GH_Converter and one for
 * GH_Converter<T>, both shown in the fourth toolbar section without an icon.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.Revit.GH.Params
{
    public class Converter_Param : GH_Param<GH_Converter>
    {
        public Converter_Param() : base("Converter", "C", "Converter", "RenraNex.Revit", "Params", GH_ParamAccess.item)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("5c475afe-9ad6-4529-963a-00fd91dbce74");

        protected override Bitmap Icon => null;
    }

    public class Converter_Param<T> : GH_Param<GH_Converter<T>>
    {
        /// <summary>
        /// The name and description come from T's short name, so with T as Wall the parameter is
        /// named "Converter&lt;Wall&gt;" and described as "Converter to Wall".
        /// </summary>
        public Converter_Param() : base($"Converter<{typeof(T).Name}>", "C", $"Converter to {typeof(T).Name}", "RenraNex.Revit", "Params", GH_ParamAccess.item)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// This GUID is a constant, so it is the same value for every T.
        /// </summary>
        public override Guid ComponentGuid => new Guid("bcc146d0-5c2e-4518-9557-55b14534c709");

        protected override Bitmap Icon => null;
    }
}
