using Grasshopper.Kernel;
using RenraNex.Projects;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Reflection;

namespace RenraNexGH.Structures
{
    /// <summary>
    /// Reads Name, Id and Color from any goo whose public Value property is typed as
    /// IRenraNexObject, so one component serves every wrapper type.
    /// </summary>
    public class GetRenraNexObjectProperties_Component : STUDIOLicensedComponent
    {
        public GetRenraNexObjectProperties_Component()
          : base("Get RenraNex Object Properties", "GetSFProp", "Gets the Name, ID, and Color of a RenraNex Object",
                "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            _ = pManager.AddGenericParameter("Object", "O", "RenraNex object", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            _ = pManager.AddTextParameter("Name", "N", "Name of object", GH_ParamAccess.item);
            _ = pManager.AddTextParameter("ID", "ID", "ID of object", GH_ParamAccess.item);
            _ = pManager.AddColourParameter("Color", "C", "Color of object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo)) return;

            // Reflection is used because the wrappers share no common goo base. Goo without a
            // public instance Value property yields no outputs.
            var valueProp = goo.GetType().GetProperty("Value", BindingFlags.Instance | BindingFlags.Public);
            if (valueProp == null) return;

            // The check runs on the declared property type, not the runtime value, so a Value
            // typed as object is rejected even if it holds a RenraNex object.
            if (!typeof(IRenraNexObject).IsAssignableFrom(valueProp.PropertyType)) return;

            var sfo = (IRenraNexObject)valueProp.GetValue(goo);

            // A wrapper with a null Value leaves all outputs empty.
            if (sfo == null) return;

            _ = DA.SetData(0, sfo.Name);
            _ = DA.SetData(1, sfo.Id);
            _ = DA.SetData(2, sfo.Color);
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("347F8B3E-6AF2-41DF-95CF-3031B8FE318A");
    }
}
