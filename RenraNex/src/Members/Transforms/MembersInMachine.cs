/*
 * Places members one after another from a start plane, with each step covering the member's
 * length, a kerf and any waste the trigger reports before the next member.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Model;
using RenraNex.Stud.QC.WebRemovals.Waste;

namespace RenraNex.Members.Transforms
{
    public class MembersInMachine : MemberTransform
    {
        public Plane Plane { get; set; }
        public IWasteTrigger WasteTrigger { get; set; }
        public double KerfLength { get; set; }

        public MembersInMachine(Plane plane, IWasteTrigger wasteTrigger, double kerfLength)
        {
            Plane = plane;
            WasteTrigger = wasteTrigger;
            KerfLength = kerfLength;
        }

        protected override Dictionary<Guid, Plane> GetTransformPlanes(List<Member> members)
        {
            var planes = new Dictionary<Guid, Plane>();
            var currentPlane = Plane.Duplicate();
            var log = "";

            var queue = new Queue<Member>(members);
            while (queue.Count > 0)
            {
                var member = queue.Dequeue();
                planes.Add(member.Id, currentPlane);
                var length = member.Length;
                length += KerfLength;
                // The last member has no next member and so gets no waste check; without a
                // trigger, only length plus kerf is used.
                if (WasteTrigger != null && queue.Count > 0)
                {
                    var waste = WasteTrigger.GetWasteBetween(member, queue.Peek());
                    log += $"{member.Name},{waste > 0}\n";
                    // Positive waste adds its own length and one more kerf: length 2000, kerf 5
                    // and waste 100 give an offset of -2110, against -2005 with no waste.
                    if (waste > 0)
                    {
                        length += waste;
                        length += KerfLength;
                    }
                }
                currentPlane = currentPlane.Offset(-length);
            }

            return planes;
        }
    }
}
