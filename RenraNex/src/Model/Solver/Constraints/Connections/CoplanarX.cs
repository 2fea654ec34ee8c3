using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    /// <summary>
    /// The members at a connection share the plane through their given X justification (a plane
    /// holding the axis direction and the normal).
    /// </summary>
    [Serializable]
    public class CoplanarX : CoplanarBase<XJustification>
    {
        public CoplanarX(XJustification matchingJustification, double tolerance = 0.01) : base(matchingJustification, tolerance) { }

        internal override Plane GetPlane(Member member, double parameter, Vector3d normal, IMemberType memberType, XJustification justification)
            => RenraNex.Members.Helpers.AxisHelpers.GetPlane(member.Axis, normal, memberType, parameter, justification, MatchingJustification);

        protected override List<IVariable<Member, XJustification>> GetJustificationVariables(IContextCsp csp, Connection component)
            => component.MemberIds.Select(id => csp.XJustificationVariables[id]).ToList();
    }
}
