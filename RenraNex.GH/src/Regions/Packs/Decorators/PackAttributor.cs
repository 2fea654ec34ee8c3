/*
 * Wraps an existing pack in a decorator that attaches attributes to one chosen component of the
 * pack face. The integer Component input is checked against PackFaceComponentType before it is
 * cast. The attribute goo list is unwrapped to raw attribute values, and the decorated pack is
 * emitted as a new GH_Pack.
 */
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Packs.Decorators;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Regions.Packs.Decorators
{
    public class PackAttributor : STUDIOLicensedComponent
    {
        public PackAttributor() : base("Pack Attributor", "PackAttr", "Adds attributes to selected psub components of a pack", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
            // The integers listed here are cast straight to PackFaceComponentType, so their order
            // must match that enum.
            pManager.AddIntegerParameter("Component", "C", "Component of Pack Face to add attributes to. 0 = Side A. 1 = Side A Twin. 2 = Side B. 3 = Side B Twin. 4 = Ends. 5 = End Twins. 6 = Face. 7 = Side A Twin Face. 8 = Side B Twin Face. ", GH_ParamAccess.item);
            pManager.AddParameter(new Attribute_Param(), "Attributes", "A", "Attributes", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Pack ghPack = new GH_Pack();
            int componentType = 0;
            List<GH_Attribute> ghAttributeList = new List<GH_Attribute>();

            if (!DA.GetData(0, ref ghPack)) return;
            if (!DA.GetData(1, ref componentType)) return;
            // All three inputs are required. If any one is missing, the solve ends with no output
            // and no message.
            if(!DA.GetDataList(2, ghAttributeList)) return;

            // The raw integer is checked before the cast, because a C# cast accepts any int.
            // Without this check, an unlisted number would become an enum value with no named
            // member; here it is reported as an error instead.
            if(!Enum.IsDefined(typeof(PackFaceComponentType), componentType))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{componentType} is not a valid input for Component");
                return;
            }

            var pack = ghPack.Value;
            var faceComponentType = (PackFaceComponentType)componentType;
            // Unwraps each GH_Attribute to its Value and keeps the input order.
            var attributes = ghAttributeList.Select(attr => attr.Value).ToList();

            var attributor = new RenraNex.Regions.Strategies.Packs.Decorators.PackAttributor(pack, faceComponentType, attributes);

            // The decorator is wrapped directly in GH_Pack goo, so the output can be chained into
            // other components like any other pack.
            DA.SetData(0, new GH_Pack(attributor));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("F2D839B8-B4CE-4037-96D4-B096720FD252");
    }
}
