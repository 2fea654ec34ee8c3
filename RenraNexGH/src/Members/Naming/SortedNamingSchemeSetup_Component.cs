/*
 * Builds a sorted naming setup for members, which Grasshopper passes on as a naming setup item.
 * The setup uses an optional member condition, a name prefix, two sorting directions, a flag for
 * giving like members the same name, and a flag for assembly orientation. Each optional input
 * falls back to the local default set at the top of SolveInstance. The 3D direction vectors are
 * cut down to their X and Y parts before the setup is built, so any Z value is ignored.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using System;
using System.Drawing;

namespace RenraNexGH.Members.Naming
{
    public class SortedNamingSchemeSetup_Component : STUDIOLicensedComponent
    {
        public SortedNamingSchemeSetup_Component() : base("Sorted Naming Setup", "SortedNameSetup", "Create a setup for a naming scheme", "RenraNex", "01_Members") { }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // When no condition is connected, the setup is built with a TrueCondition, as resolved
            // in SolveInstance.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item); pManager[0].Optional = true;
            // The prefix defaults to an empty string, so names carry no prefix unless one is
            // given.
            pManager.AddTextParameter("Prefix", "P", "Prefix", GH_ParamAccess.item, string.Empty);
            pManager.AddVectorParameter("Primary Sorting Direction", "PS", "Primary sorting direction relative to assembly plane (only X and Y considered)", GH_ParamAccess.item); pManager[2].Optional = true;
            pManager.AddVectorParameter("Secondary Sorting Direction", "SS", "Secondary sorting direction relative to assembly plane (only X and Y considered)", GH_ParamAccess.item); pManager[3].Optional = true;
            // This input shares the nickname "C" with the condition input. The two inputs are told
            // apart by their index.
            pManager.AddBooleanParameter("Combine Like Member", "C", "Like Members use same name", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Consider Assembly Orientation", "O", "Whether to consider assembly orientation (normal vs. inverse).", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new NamingSetup_Param(), "Member Naming Scheme Group", "G", "Member naming scheme group", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Member> conditionGoo = new();
            string prefix = string.Empty;
            // These defaults sort by +X first and by -Y second when the direction inputs are left
            // empty.
            Vector3d primaryVector = new Vector3d( 1, 0, 0);
            Vector3d secondaryVector = new Vector3d(0, -1, 0);
            bool combineMembers = false;
            bool considerAssemblyOrientation = true;

            // None of the GetData results are checked, so any missing input keeps its default
            // value above.
            DA.GetData(0, ref conditionGoo);
            DA.GetData(1, ref prefix);
            DA.GetData(2, ref primaryVector);
            DA.GetData(3, ref secondaryVector);
            DA.GetData(4, ref combineMembers);
            DA.GetData(5, ref considerAssemblyOrientation);

            // The TrueCondition is used when the wrapper or its Value is null. This covers a
            // default-constructed wrapper that received no input.
            ICondition<Member> condition = conditionGoo?.Value ?? new TrueCondition<Member>();
            // Dropping Z turns a vector of (0.5, 0.5, 3) into the direction (0.5, 0.5). A purely
            // vertical input such as (0, 0, 1) becomes (0, 0).
            Vector2d primaryDirection = new Vector2d( primaryVector.X, primaryVector.Y );
            Vector2d secondaryDirection = new Vector2d(secondaryVector.X, secondaryVector.Y);

            // ConsiderAssemblyOrientation is set through an initializer because the constructor
            // takes only the other five values.
            SortedNamingSetup naming = new(condition, prefix, primaryDirection, secondaryDirection, combineMembers )
            {
                ConsiderAssemblyOrientation = considerAssemblyOrientation
            };

            DA.SetData(0, new GH_NamingSetup( naming ));

        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FEA4F1B2-DAA7-4B3A-B83F-514B08A7057F");
    }
}
