/*
 * Takes a member tree and an optional kit initializer, then runs a KitOp over the root of a
 * duplicate of the tree and outputs that duplicate wrapped in a new GH_MemberTree. When no
 * initializer value arrives, RollerErrorAvoidInit is used. The four modifiers are handed to KitOp
 * as one list in a fixed order, with an empty list of checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.IO.Export.Ordering.Kits;
using RenraNex.Stud.IO.Export.Ordering.Kits.Initializers;
using RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.GH.IO.Kits
{
    public class ApplyKitting_Component : STUDIOLicensedComponent
    {
        public ApplyKitting_Component() : base( "Apply Kitting", "Kit", "Apply Kitting to a member tree", "RenraNex", "06_IO" )
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddParameter( new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item );
            pManager.AddParameter( new KitInitializer_Param(), "Initializer", "I", "Kit Initializer", GH_ParamAccess.item );

            // Index 1 is the initializer, so the component still solves when only a tree is
            // connected.
            pManager[ 1 ].Optional = true;
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddParameter( new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item );
        }

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            var tree = new GH_MemberTree();
            var init = new GH_KitInitializer();

            // Nothing is output unless a tree is read.
            if ( !DA.GetData( 0, ref tree ) )
                return;

            // The result is ignored, so a missing initializer leaves init as the goo created
            // above, and the null checks on the next use decide the fallback.
            DA.GetData( 1, ref init );

            // Kitting is applied to the Duplicate result rather than to the input's Value, and
            // that result is what gets output.
            var root = tree.Value.Duplicate();

            IKitInitializer initializer = init?.Value ?? new RollerErrorAvoidInit();
            // The capacity of 4 matches the four modifiers listed. Reordering this list changes
            // the order KitOp receives them in.
            var modifiers = new List< IKitModifier >( 4 )
            {
                new HandleEmptyTops(),
                new PreventSingleMemberTops(),
                new CombineSmallStacks(),
                new SolidEnds()
            };
            var checks = new List< IMemberListCheck >();
            var kitOp = new KitOp( initializer, modifiers, checks );
            kitOp.Apply( root.Root );

            DA.SetData( 0, new GH_MemberTree( root ) );
        }

        /// <inheritdoc />
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so it must stay
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid( "B0FBA6E6-C534-4AAE-A7C3-B232DE7E938D" );
    }
}
