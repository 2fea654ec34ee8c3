/*
 * Creates a MembersInMachine member transform from a plane and a kerf length, and outputs it for
 * use by other member components. Both inputs are required, and the component stops without output
 * if either is missing. The plane is converted to the STUDIO plane type. A fixed set of four
 * extended punch triggers is combined into one composite trigger, which is passed to the transform
 * together with the kerf.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members.Transforms;
using RenraNex.Stud.QC.WebRemovals.Waste;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Members.Transform
{
    /// <summary>
    /// The component is listed in the 01_Members group of the RenraNex tab.
    /// </summary>
    public class MembersInMachine_Component : STUDIOLicensedComponent
    {
        public MembersInMachine_Component() : base("Members In Machine", "InMach", "Create a members in a machine member transform", "RenraNex", "01_Members") { }

        /// <summary>
        /// The octonary exposure flag decides which panel section shows the component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Location of member array", GH_ParamAccess.item);
            pManager.AddNumberParameter("Kerf Length", "K", "Kerf length", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTransform_Param(), "Member Transform", "T", "Member Transform", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Plane.Unset and 0 are placeholders only. The early returns below ensure they are
            // never passed to the transform.
            Plane plane = Plane.Unset;
            double kerf = 0;

            if ( !DA.GetData(0, ref plane) ) { return; }
            if ( !DA.GetData(1, ref kerf) ) { return; }

            // The trigger list is built fresh on each solve and cannot be changed from the canvas.
            // Each trigger is given the same 2.375 value. The boolean is false only for "Notch"
            // and true for the other three.
            CompositeTrigger spacingTriggers = new(new List<IWasteTrigger>
            {
                new ExtendedPunchTrigger("Notch", 2.375, false),
                new ExtendedPunchTrigger("Swage", 2.375, true),
                new ExtendedPunchTrigger("LipCut", 2.375, true),
                new ExtendedPunchTrigger("EndTruss", 2.375, true),
            });

            // The Rhino plane is converted with ToStudioPlane because the transform takes the
            // STUDIO plane type. The kerf value is passed on unchanged.
            MembersInMachine transform = new( plane.ToStudioPlane(), spacingTriggers, kerf );

            DA.SetData(0, new GH_MemberTransform( transform ));
        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("feeb6491-b519-4cfd-8ebe-550368d21d29");
    }
}
