/*
 * Copies the operation curves of picked members into the document as plain curves. Selection is
 * limited to member objects by GetMemberObject's filter and accepts any count from one upward.
 * Each member's OperationCurves are added on the current layer under the member's name.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System.Collections.Generic;

namespace RenraNexRhino.Members.Commands
{
    public class GetMemberCurvesCommand : Command
    {
        static GetMemberCurvesCommand _instance;
        public GetMemberCurvesCommand()
        {
            _instance = this;
        }

        public static GetMemberCurvesCommand Instance => _instance;

        public override string EnglishName => "GetMemberCurves";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            List<MemberObject> memberObjects = new ();
            using (var getObj = new GetMemberObject())
            {
                getObj.AlreadySelectedObjectSelect = true;
                getObj.SetCommandPrompt("Please select the members to get operation curves");
                // A maximum of zero places no upper limit on how many members can be picked.
                getObj.GetMultiple(1, 0);
                if (getObj.CommandResult() != Result.Success) { return getObj.CommandResult(); }
                if (getObj.Object(0) == null) { return Result.Cancel; }
                for (int i = 0; i < getObj.ObjectCount; i++)
                {
                    if (getObj.Object(i).Object() is MemberObject memberObj)
                    {
                        memberObjects.Add(memberObj);
                    }
                }
            }
            foreach (var memberObj in memberObjects)
            {
                // A member with no operation curves adds nothing, and the loop moves on to the
                // next member.
                var curves = memberObj.OperationCurves;

                var oA = new ObjectAttributes(){ Name = memberObj.Member.Name, LayerIndex = doc.Layers.CurrentLayerIndex};
                foreach (var curve in curves)
                {
                    doc.Objects.AddCurve(curve, oA);
                }
            }
            return Result.Success;
        }
    }
}
