/*
 * Returns the largest waste any of its triggers reports between two members; an empty Triggers
 * list makes Max throw an InvalidOperationException.
 */
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.QC.WebRemovals.Waste
{
    public class CompositeTrigger : IWasteTrigger
    {
        public List<IWasteTrigger> Triggers { get; set; }

        public CompositeTrigger(List<IWasteTrigger> triggers)
        {
            Triggers = triggers;
        }

        public double GetWasteBetween(Member m1, Member m2)
        {
            return Triggers.Max(t => t.GetWasteBetween(m1, m2));
        }
    }
}
