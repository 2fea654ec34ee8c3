using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export.Ordering.Kits
{
    // A kit is a collection of stacks
    public class Kit
    {
        // All Runs
        public List<Run> Runs => Stacks.SelectMany(s => new List<Run> {s.Bottom, s.Top}).ToList();

        // All Members
        public List<Member> Flatten => Runs.SelectMany(r => r.Members).ToList();

        // All stacks
        public List<Stack> Stacks { get; set; } = new List<Stack>();
    }
}
