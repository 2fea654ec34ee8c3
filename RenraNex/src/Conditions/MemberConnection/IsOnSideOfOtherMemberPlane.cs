/*
 * A condition on a member-connection pair. It tests whether the member's cross-section at the
 * connection lies mostly on one side of the other member's justification planes. The other
 * member's X and/or Y planes are taken at its own connection parameter, and the member's profile
 * is taken on its involved segment. Every plane must pass, so with neither justification set the
 * list stays empty and the check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Connections;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Utility;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class IsOnSideOfOtherMemberPlane : Condition<MemberConnectionPair>
    {

        public XJustification? XJustification { get; set; }
        public YJustification? YJustification { get; set; }

        /// <summary>
        /// If true the member is checked if it is below the checked plane
        /// </summary>
        public bool CheckBelow { get; set; }
        
        public IsOnSideOfOtherMemberPlane(XJustification? xJustification, YJustification? yJustification, bool checkBelow)
        {

            XJustification = xJustification;
            YJustification = yJustification;

            CheckBelow = checkBelow;
        }

        public override bool Check(MemberConnectionPair value)
        {

            var connection = value.Connection;
            var member = value.Member;

            var other = connection.GetOtherMember(member);


            // Each member has its own parameter along its own axis, so the two are looked up
            // separately.
            var memberParam = connection.GetConnectionParameter(member.Id);
            var otherParam = connection.GetConnectionParameter(other.Id);


            List<Plane> otherPlanes = new();
            
            if (XJustification != null)
                otherPlanes.Add(other.GetPlane(XJustification.Value, otherParam)); 
            if (YJustification != null)
                otherPlanes.Add(other.GetPlane(YJustification.Value, otherParam));



            MemberGeometryProvider provider = new();

            var memberProfile = provider.GetProfileAtParameter(member, connection.GetInvolvedSegment(member.Id), memberParam);



            // The side is decided by comparing extents: above needs the positive extent to reach
            // the negative one. A Z domain of -2..5 passes above and fails below, while -3..3
            // passes both.
            Func<Domain, bool> checkLocation = CheckBelow
                ? d => d.Max <= Math.Abs(d.Min)
                : d => d.Max >= Math.Abs(d.Min);

            foreach(var plane in otherPlanes)
            {

                // The bounding box is taken relative to the plane, and its Z domain is then read
                // as the profile's offsets on either side of that plane.
                var box = memberProfile.GetBoundingBox(plane);

                if (!checkLocation(box.Z))
                    return false;   // abort

            }

            return true; // all good

        }

    }
}
