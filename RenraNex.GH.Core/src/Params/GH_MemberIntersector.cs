/*
 * Wraps an IMemberIntersector and converts common Grasshopper geometry into one. Points become
 * point intersectors; curves and lines become curve intersectors; planes become plane
 * intersectors. Boxes, and breps that form a box, become box intersectors. Sources it cannot map
 * are handed to the base GH_Goo conversion.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Members.DetailGenerators.Intersectors;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberIntersector : GH_Goo<IMemberIntersector>
    {
        #region Properties
        public override bool IsValid => this.Value != null;
        public override string TypeName => "Member Intersector";
        public override string TypeDescription => "Member Intersector";
        #endregion

        #region Constructors
        public GH_MemberIntersector() { }
        public GH_MemberIntersector(IMemberIntersector memberIntersector)
        {
            this.Value = memberIntersector;
        }
        #endregion

        #region Methods
        public override IGH_Goo Duplicate() => new GH_MemberIntersector(Value);
        public override bool CastFrom(object source)
        {
            IMemberIntersector newMemberIntersector;
            switch (source)
            {
                case GH_Point point:
                    newMemberIntersector = new PointMemberIntersector(point.Value.ToStudioPoint3d());
                    break;
                case GH_Curve crv:
                    newMemberIntersector = new CurveMemberIntersector(crv.Value.ToStudioCurve());
                    break;
                // Lines arrive as GH_Line, which the GH_Curve case does not catch, so they get
                // their own case and are converted through ToStudioLine.
                case GH_Line line:
                    newMemberIntersector = new CurveMemberIntersector(line.Value.ToStudioLine());
                    break;
                case GH_Plane plane:
                    newMemberIntersector = new PlaneMemberIntersector(plane.Value.ToStudioPlane());
                    break;
                case GH_Box box:
                    newMemberIntersector = new BoxMemberIntersector(box.Value.ToStudioBox());
                    break;
                case GH_Brep brep:
                    // A brep qualifies only when it is box-shaped and the GH_Box conversion
                    // succeeds; any other brep leaves the intersector null and falls through to
                    // the base conversion.
                    if (IsBox(brep, out GH_Box outBox))
                    {
                        newMemberIntersector = new BoxMemberIntersector(outBox.Value.ToStudioBox());
                    }
                    else
                    {
                        newMemberIntersector = null;
                    }
                    break;
                default:
                    newMemberIntersector = null;
                    break;
            }

            // A null result from the switch means no geometry mapping applied, so the decision
            // passes to GH_Goo's own CastFrom.
            if (newMemberIntersector is not null)
            {
                Value = newMemberIntersector;
                return true;
            }

            return base.CastFrom(source);
        }

        private static bool IsBox(GH_Brep brep, out GH_Box box)
        {
            // The out box is created before the checks so it is always assigned, even when a null
            // brep returns false.
            box = new GH_Box();
            if (brep is null || brep.Value is null)
            {
                return false;
            }

            // The && short-circuits, so the GH_Box conversion is attempted only after IsBox
            // reports a box-shaped brep.
            return brep.Value.IsBox() && box.CastFrom(brep);
        }
        public override string? ToString() => Value.ToString();
        #endregion
    }
}
