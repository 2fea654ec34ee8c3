/*
 * Resolves a list of IDs to objects held in a structure. For each ID it looks in the member
 * collection, then connections, then assemblies, and wraps the first match in the Grasshopper type
 * for that kind. An ID with no match yields a null entry, so the output list keeps one item per
 * input ID, in input order.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Structures
{
    public class GetObjectByID_Component : STUDIOLicensedComponent
    {
        public GetObjectByID_Component() 
        : base("Get Structure Objects By ID", "ObjByID", "Get a Member, Connection, or Assembly by its ID", "RenraNex", "05_Structures") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "IDs of objects", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Objects", "O", "RenraNex Objects", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure WrappedStructure = new GH_Structure();
            List<Guid> IDs = new List<Guid>();
            // Both inputs are required, and the component returns without output if either one
            // cannot be read.
            if (!DA.GetData(0, ref WrappedStructure))
            {
                return;
            }
            if (!DA.GetDataList(1, IDs))
            {
                return;
            }
            Structure Structure = WrappedStructure.Value;
            List<IGH_Goo> outputObjects = new List<IGH_Goo>();         
            // The lookup order sets precedence: an ID that is found among members is never checked
            // against connections or assemblies.
            foreach (Guid id in IDs)
            {
                if (Structure.Members.TryGet(id, out RenraNex.Members.Member member))
                {
                    outputObjects.Add(new GH_Member(member));
                }
                else if (Structure.Connections.TryGet(id, out RenraNex.Connections.Connection connection))
                {
                    outputObjects.Add(new GH_Connection(connection));
                }
                else if (Structure.Assemblies.TryGet(id, out RenraNex.Assemblies.IAssembly assembly))
                {
                    outputObjects.Add(new GH_Assembly(assembly));
                }
                else
                {
                    // Adding null rather than skipping keeps indices aligned: IDs [a, b], where
                    // only a is a member, give [member, null].
                    outputObjects.Add(null);
                }
            }
            DA.SetDataList(0, outputObjects);
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("1C592593-D940-4F06-B2CC-52DCFD0A3672");
    }
}
