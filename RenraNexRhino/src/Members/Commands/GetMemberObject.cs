/*
 * Picks member objects from the document and returns them as a typed list. The geometry filter
 * rejects anything that is not a MemberObject. GetMemberObjects runs the whole prompt and reports
 * Cancel when no member came back.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;

namespace RenraNexRhino.Members.Commands
{
    class GetMemberObject : GetObject
    {
        public override bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            return rhObject is MemberObject;
        }

        /// <summary>
        /// memberObjects is always assigned, as an empty list when the prompt fails or is
        /// cancelled, so callers can loop over it even after a failed result.
        /// </summary>
        public Result GetMemberObjects(string prompt, int minimumNumber, int maximumNumer, out List<MemberObject> memberObjects)
        {
            AlreadySelectedObjectSelect = true;
            SetCommandPrompt(prompt);
            GetMultiple(minimumNumber, maximumNumer);
            memberObjects = new List<MemberObject>();

            if(CommandResult() != Rhino.Commands.Result.Success) { return CommandResult(); }
            if (Object(0) == null) { return Rhino.Commands.Result.Cancel; }
            for (int i = 0; i < ObjectCount; i++)
            {
                if(Object(i).Object() is MemberObject memberObj)
                {
                    memberObjects.Add(memberObj);
                }
            }

            if(memberObjects == null || memberObjects.Count == 0) { return Rhino.Commands.Result.Cancel; }
            return Rhino.Commands.Result.Success;
        }
    }
}
