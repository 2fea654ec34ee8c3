/*
 * Builds a SplitMembers change from a list of geometry objects, the active project's distance
 * tolerance and an optional member condition. GetChange converts each input object into a member
 * intersector with IntersectorConverter.TryConvert. It keeps the ones that convert and warns about
 * the rest, then passes the converted intersectors, the tolerance and the condition to the change.
 */
using Grasshopper;
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System.Collections.Generic;
using System.Drawing;
using GH = RenraNex.GH.Core.Params;

namespace RenraNexGH.Structures.Changes
{
    public class SplitMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("20DC8C94-9F90-4518-BAF9-05980187DBE1");

        public SplitMembers_Component() : base("Split Members",
            "Split",
            "Split members in a structure where they intersect provided geometry",
            "RenraNex",
            "05_Structures"
            )
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Points, curves, and/or planes used to split", GH_ParamAccess.list);
            pManager.AddParameter(new GH.Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager[InOffset + 1].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            var intersectors = new List<object>();
            GH.GH_Condition<Member> memberCondition = new GH.GH_Condition<Member>();
            // With no geometry at all, null is returned and the condition is never read.
            if(!DA.GetDataList(InOffset, intersectors)) return null;

            DA.GetData(InOffset + 1, ref memberCondition);
            // The tolerance is read from the active project on each solve, so it follows the
            // project's setting at that moment.
            var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            var memberIntersectors = new List<RenraNex.Members.DetailGenerators.Intersectors.IMemberIntersector>();
            // Conversion follows the input order: with three inputs where the second fails, the
            // change gets two intersectors in their original order, plus one warning.
            foreach (var intersector in intersectors)
            {
                if (IntersectorConverter.TryConvert(intersector, out RenraNex.Members.DetailGenerators.Intersectors.IMemberIntersector memberIntersector))
                {
                    memberIntersectors.Add(memberIntersector);
                    
                }
                else
                {
                    // A failed conversion only warns. The object is skipped and the change is
                    // still built, even if nothing converted and the list is empty.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");
                }
            }
            return new SplitMembers(memberIntersectors, tolerance, memberCondition?.Value);


        }
    }
}
