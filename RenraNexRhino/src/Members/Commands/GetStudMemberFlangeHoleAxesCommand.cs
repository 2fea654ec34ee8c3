/*
 * Lets the user select members and, for each member with a StudMemberType, adds three curves named
 * after the member on the current layer: its analytical axis line and two parallel copies at the
 * flange hole positions. Selected members are collected in full before any geometry is added, and
 * the selection object is disposed before drawing starts.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System.Collections.Generic;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Transform = Rhino.Geometry.Transform;

namespace RenraNexRhino.Members.Commands
{
    public class GetStudMemberFlangeHoleAxesCommand : Command
    {
        static GetStudMemberFlangeHoleAxesCommand _instance;
        public GetStudMemberFlangeHoleAxesCommand()
        {
            _instance = this;
        }

        public static GetStudMemberFlangeHoleAxesCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "GetStudMemberFlangeHoleAxes"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            List<MemberObject> members = new List<MemberObject>();
            using (var gp = new GetMemberObject())
            {
                gp.AlreadySelectedObjectSelect = true;
                gp.SetCommandPrompt("Please select the members to get flange hole axes");
                // Requires at least one object, with no upper limit on the count.
                gp.GetMultiple(1, 0);
                if (gp.CommandResult() != Result.Success)
                    return gp.CommandResult();

                var mobj = gp.Object(0);
                if (mobj == null)
                    return Result.Failure;

                for (int i = 0; i < gp.ObjectCount; i++)
                {
                    // Selected objects that are not MemberObject instances are dropped.
                    var memberObject = gp.Object(i).Object() as MemberObject;
                    if (memberObject != null)
                        members.Add(memberObject);
                }
            }
            foreach (var member in members)
            {
                var atts = new ObjectAttributes()
                {
                    Name = member.Member.Name,
                    LayerIndex = doc.Layers.CurrentLayerIndex
                };
                var mb = member.Member;
                var mbType = mb.MemberType as StudMemberType;
                // Members of any other type get no curves at all.
                if (mbType == null)
                    continue;
                var line = (mb.Axis.Analytical as STUDIO.Core.Geometry.Line).ToRhinoLine();
                // The cross product of the axis direction and the normal at parameter 0 gives the
                // sideways direction across the member's width.
                var offetVec = ((mb.Axis.Analytical as STUDIO.Core.Geometry.Line).Direction.Cross(mb.Axis.NormalAt(0))).Normalized().ToRhinoVector3d();
                var normalVec = mb.Axis.NormalAt(0).Normalized().ToRhinoVector3d();
                doc.Objects.AddCurve(line.ToNurbsCurve(), atts);
                // With Width 90 and Height 40, this shifts the axis 45 sideways and 20 along the
                // normal.
                line.Transform(Transform.Translation(offetVec * mbType.Width / 2 + normalVec * mbType.Height / 2));
                doc.Objects.AddCurve(line.ToNurbsCurve(), atts);
                // Moves the already-shifted line back a full width, so the example ends 45 to the
                // other side, still 20 along the normal.
                line.Transform(Transform.Translation(offetVec * -1 * mbType.Width));
                doc.Objects.AddCurve(line.ToNurbsCurve(), atts);
            }
            return Result.Success;
        }
    }
}
