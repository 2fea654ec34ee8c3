/*
 * Applies a member transform to a duplicate of the input structure. It outputs that structure,
 * plus the IDs of the members the transform moved and the transform applied to each.
 * MemberTransform.Transform reports moved members as a dictionary from member Guid to STUDIO
 * transform. Its keys feed the ID output as strings, and its values are converted to Rhino
 * transforms for the third output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Members.Transform
{
    public class ApplyMemberTransform_Component : STUDIOLicensedComponent
    {
        public ApplyMemberTransform_Component()
          : base("Apply Member Transform", "Transform", "Apply a member tranform to the members in a structure", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new MemberTransform_Param(), "Member Transform", "X", "Member Transform", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTextParameter("Member IDs", "I", "Member IDs", GH_ParamAccess.list);
            pManager.AddTransformParameter("Member Transforms", "X", "Member Transforms", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var structure_ =  new GH_Structure();
            var mTransform = new GH_MemberTransform();
            if (!DA.GetData(0, ref structure_)) { return; }
            // Both inputs are required; if either read fails, nothing is output.
            if (!DA.GetData(1, ref mTransform)) { return; }

            var memberTransform = mTransform.Value;
            // The member list is built from the duplicate's Members, and that duplicate is the
            // structure sent to output 0.
            var structure = structure_.Value.Duplicate();
            var members = structure.Members.ToList();
            
            memberTransform.Transform(members, out Dictionary<Guid, STUDIO.Core.Geometry.Transform> movedMembers);

            DA.SetData(0, new GH_Structure(structure));
            // Keys and Values of one unmodified Dictionary enumerate in matching order, so ID i
            // pairs with transform i.
            DA.SetDataList(1, movedMembers.Keys.Select(id => id.ToString()));
            DA.SetDataList(2, movedMembers.Values.Select(t => t.ToRhinoTransform()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid
        {
            get { return new Guid("ECFE5663-38CB-4D29-9767-1AE1C7FC75E3"); }
        }
    }
}
