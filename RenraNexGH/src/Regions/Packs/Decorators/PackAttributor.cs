/*
 * Grasshopper component that attaches a list of attributes to one chosen component type of a
 * pack's faces and outputs the result as a new pack. It requires all three inputs and validates
 * the integer component selector against PackFaceComponentType. It then passes the unwrapped pack,
 * component and attribute values to the PackAttributor strategy constructor, whose instance
 * becomes the output pack.
 */
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Packs.Decorators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Regions.Packs.Decorators
{
    /// <summary>
    /// Component for creating a RenraNex/PackAttributor.
    /// </summary>
    public class PackAttributor : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public PackAttributor() : base("Pack Attributor", "PackAttr", "Adds attributes to selected psub components of a pack", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Component", "C", "Component of Pack Face to add attributes to. 0 = Side A. 1 = Side A Twin. 2 = Side B. 3 = Side B Twin. 4 = Ends. 5 = End Twins. 6 = Face. 7 = Side A Twin Face. 8 = Side B Twin Face. ", GH_ParamAccess.item);
            pManager.AddParameter(new Attribute_Param(), "Attributes", "A", "Attributes", GH_ParamAccess.list);
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Pack gH_Pack = new GH_Pack();
            int componentInt = 0;
            List<GH_Attribute> gH_Attributes = new List<GH_Attribute>();

            // Each read is required. If the pack, component or attribute list is missing,
            // SolveInstance returns before setting output, leaving it empty for this iteration.
            if (!DA.GetData(0, ref gH_Pack)) return;
            if (!DA.GetData(1, ref componentInt)) return;
            if (!DA.GetDataList(2, gH_Attributes)) return;

            // Enum.IsDefined accepts only integers equal to a declared member of
            // PackFaceComponentType. Any other number yields an error message naming it before the
            // cast below is reached.
            if (!Enum.IsDefined(typeof(PackFaceComponentType), componentInt))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{componentInt} is not a valid input for Component");
                return;
            }

            var pack = gH_Pack.Value;
            var component = (PackFaceComponentType)componentInt;
            // Unwraps each GH_Attribute into its Value, preserving input order.
            var attributes = gH_Attributes.Select(a => a.Value).ToList();

            // This is fully qualified because the component class shares the name PackAttributor
            // with the decorator.
            var finalPack = new RenraNex.Regions.Strategies.Packs.Decorators.PackAttributor(pack, component, attributes);

            DA.SetData(0, new GH_Pack(finalPack));
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("F2D839B8-B4CE-4037-96D4-B096720FD252");
    }
}
