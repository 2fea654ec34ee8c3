/*
 * Bakes Brep geometry for picked members into the document. GetMemberObject's filter means only
 * member objects can be chosen. The visualizer turns each member into Breps at the Brep detail
 * level, and every resulting Brep is added on the current layer, named after its member.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using RenraNex.Rhino.Core.Visualization;
using System.Collections.Generic;

namespace RenraNexRhino.Members.Commands
{
    public class GetMemberBrepCommand : Command
    {
        static GetMemberBrepCommand _instance;
        public GetMemberBrepCommand()
        {
            _instance = this;
        }

        public static GetMemberBrepCommand Instance => _instance;

        public override string EnglishName => "GetMemberBrep";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            
            List<MemberObject> memberObjects = new ();
            using (var getObj = new GetMemberObject())
            {
                getObj.AlreadySelectedObjectSelect = true;
                getObj.SetCommandPrompt("Please select the members to get brep");
                getObj.GetMultiple(1, 0);
                if (getObj.CommandResult() != Result.Success) { return getObj.CommandResult(); }
                // A null first object means nothing usable came back, so the command cancels
                // rather than adding geometry.
                if (getObj.Object(0) == null) { return Result.Cancel; }
                for (int i = 0; i < getObj.ObjectCount; i++)
                {
                    if (getObj.Object(i).Object() is MemberObject memberObj)
                    {
                        memberObjects.Add(memberObj);
                    }
                }
            }
            foreach(var memberObj in memberObjects)
            {
                var breps = RhinoMemberVisualizer.GetBreps(memberObj.Member, MemberDetailLevel.Brep.ToMeshDetailLevel());
                // One attribute set is shared by all Breps of a member, so each gets the same name
                // and layer.
                var oA = new ObjectAttributes() { Name = memberObj.Member.Name, LayerIndex = doc.Layers.CurrentLayerIndex };
                foreach(var brep in breps)
                {
                    doc.Objects.AddBrep(brep, oA);
                }
            }
            return Result.Success;
        }
    }
}
