/*
 * Builds a sorted naming setup for members matching a condition, combining a name prefix, two
 * sorting directions, a flag for sharing names among like members and a flag for assembly
 * orientation. Sorting directions come in as 3D vectors but are reduced to their X and Y parts.
 * When no condition is supplied, a TrueCondition is used, so the setup applies to every member it
 * is given.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using System;
using System.Drawing;
using Vector2d = STUDIO.Core.Geometry.Vector2d;

namespace RenraNex.GH.Members.Naming
{
    public class SortedNamingSchemeSetup_Component : STUDIOLicensedComponent
    {
        public SortedNamingSchemeSetup_Component()
          : base("Sorted Naming Setup", "SortedNameSetup", "Create a setup for a naming scheme", "RenraNex", "01_Members")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Nicknames are not unique: this input and Combine Like Member both use "C".
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager[0].Optional = true;
            // The prefix defaults to an empty string, so names can carry no prefix.
            pManager.AddTextParameter("Prefix", "P", "Prefix", GH_ParamAccess.item, string.Empty);
            // PS and SS are optional; SolveInstance supplies their defaults rather than the
            // parameters.
            pManager.AddVectorParameter("Primary Sorting Direction", "PS", "Primary sorting direction relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddVectorParameter("Secondary Sorting Direction", "SS", "Secondary sorting direction relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddBooleanParameter("Combine Like Member", "C", "Like Members use same name", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Consider Assembly Orientation", "O", "Whether to consider assembly orientation (normal vs. inverse).", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new NamingSetup_Param(), "Member Naming Scheme Group", "G", "Member naming scheme group", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starts as a new wrapper; GetData replaces it only when a condition is connected.
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            string prefix = string.Empty;
            // Default primary direction (1, 0, 0), which becomes (1, 0) in 2D.
            Vector3d primarySortDirection = new Vector3d(1.0, 0.0, 0.0);
            // Default secondary direction (0, -1, 0), which becomes (0, -1) in 2D.
            Vector3d secondarySortingDirection = new Vector3d(0.0, -1.0, 0.0);
            bool combineLikeMembers = false;
            bool considerOrientation = true;
            // No return checks here: each unset input simply keeps the value set above.
            DA.GetData(0, ref memberCondition);
            DA.GetData(1, ref prefix);
            DA.GetData(2, ref primarySortDirection);
            DA.GetData(3, ref secondarySortingDirection);
            DA.GetData(4, ref combineLikeMembers);
            DA.GetData(5, ref considerOrientation);
            // Both a null wrapper and a wrapper with no value fall back to the TrueCondition.
            object condition = memberCondition == null ? null : memberCondition.Value;
            if (condition == null)
                condition = new TrueCondition<Member>();
            // Z is dropped: an input of (0.6, 0.8, 5) becomes (0.6, 0.8), and a purely vertical
            // vector becomes (0, 0).
            Vector2d primarySortDirection2d = new Vector2d(primarySortDirection.X, primarySortDirection.Y);
            Vector2d secondarySortingDirection2d = new Vector2d(secondarySortingDirection.X, secondarySortingDirection.Y);
            SortedNamingSetup sortedNamingSetup = new SortedNamingSetup((ICondition<Member>)condition, prefix, primarySortDirection2d, secondarySortingDirection2d, combineLikeMembers);
            // Set after construction because the constructor takes no orientation argument; the
            // default input value is true.
            sortedNamingSetup.ConsiderAssemblyOrientation = considerOrientation;
            DA.SetData(0, new GH_NamingSetup(sortedNamingSetup));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FEA4F1B2-DAA7-4B3A-B83F-514B08A7057F");
    }
}
