/*
 * Builds a TrimByFace member modifier from a face condition and three flags that choose which
 * parts of a generated member to remove: inside matching faces, outside them, or on their edges.
 * Every input is optional and no GetData result is checked, so a modifier is output on every
 * solve. By default it removes inside parts only and uses a TrueCondition when no condition is
 * given.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Modifiers;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Modifiers
{
    public class TrimByFace_Component : STUDIOLicensedComponent
    {
        public TrimByFace_Component() : base("[MOD] Trim By Face", "Trim", "Trims a generated member based on faces", "RenraNex", "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Face2d>(), "Face Condition", "C", "Face Condition", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Remove Inside", "I", "Remove parts of member inside face", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Remove Outside", "O", "Remove parts of member outside face", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Remove On Edge", "E", "Remove parts of member on face edge", GH_ParamAccess.item, false);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Face2d> ghCondition = new GH_Condition<Face2d>();
            bool removeInside = true;
            bool removeOutside = false;
            bool removeOnEdge = false;

            // Each local already holds the same default as its registered input, so an unconnected
            // input leaves the value unchanged.
            DA.GetData(0, ref ghCondition);
            DA.GetData(1, ref removeInside);
            DA.GetData(2, ref removeOutside);
            DA.GetData(3, ref removeOnEdge);

            var face2dCondition = ghCondition.Value;

            if (face2dCondition == null)
            {
                face2dCondition = new TrueCondition<Face2d>();
            }

            // The constructor takes the flags in the order inside, on edge, outside, which differs
            // from the input order of inside, outside, edge. Keep this mapping in step when either
            // side changes.
            TrimByFace trim = new TrimByFace(face2dCondition, removeInside, removeOnEdge, removeOutside);

            var ghTrim = new GH_RegionMemberModifier(trim);
            DA.SetData(0, ghTrim);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E1FAF025-F5C0-4A36-8331-A93AA49351DF");
    }
}
