/*
 * Configures the "Member" control mode. Each member of a structure appears in Rhino as a curve
 * built from its analytical axis, with MemberData as the attached user data, MemberControlHandler
 * turning curve edits into commands, and MemberDisplayConduit drawing the members.
 */
using Rhino;
using Rhino.DocObjects;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System;
using System.Collections.Generic;

namespace RenraNex.Rhino.UI.Services.ControlModes.MemberMode
{
    public class MemberControlMode : RhinoControlMode<Member, CurveObject, MemberData>
    {
        public MemberControlMode()
            : base("Member",
                  new MemberControlHandler(),
                  new MemberDisplayConduit())
        { }

        protected override IEnumerable<Member> GetObjects(Structure structure)
        {
            return structure.Members;
        }

        protected override MemberData CreateData(Member sfObject)
        {
            return new MemberData(sfObject);
        }

        /// <summary>
        /// The Guid returned is the id Rhino assigns to the newly added curve object.
        /// </summary>
        protected override Guid CreateModelObjectInternal(Member member, RhinoDoc rhinoDoc)
        {
            var rMemberCurve = member.Axis.Analytical.ToRhinoCurve();
            return rhinoDoc.Objects.AddCurve(rMemberCurve);
        }

        protected override void ReplaceModelObjectInternal(CurveObject control, Member sfObject, RhinoDoc doc)
        {
            // Replace keeps the control's existing Id and swaps in fresh geometry from the
            // member's current analytical axis.
            doc.Objects.Replace(control.Id, sfObject.Axis.Analytical.ToRhinoCurve());
        }
    }
}
