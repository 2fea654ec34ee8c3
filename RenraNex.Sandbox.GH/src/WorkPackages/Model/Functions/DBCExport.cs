/*
 * Collects every work marked with the Action attribute value Fab and groups them by MemberType.
 * Each group's members are then split into numbered batches whose total Length attributes roughly
 * stay within a limit. The groups are returned under one root.
 */
namespace RenraNex.Sandbox.GH.WorkPackages.Model.Functions
{
    using System.Collections.Generic;

    using STUDIO.Core.Utility.Interfaces;
    using STUDIO.Core.DataStructures.Attributes;
    using STUDIO.Core.Conditions.IAttributables;

    using System;

    public static class DBCExport
    {
        public static IWork Execute(IWork building, double batchLength)
        {
            var fabWorks = FindWork.Find(building, new HasAttribute("Action", "Fab"));
            var batchedWorks = BucketByAttribute.Bucket(fabWorks, "MemberType");

            foreach (var work in batchedWorks.Children)
            {
                var sub = new List<IWork>();
                // Batches are named by position, starting at "1".
                Work current = new Work((sub.Count+1).ToString());
                double length = 0;
                foreach (var w in work.Children)
                {
                    // Every fabricated work must carry a Length attribute. double.Parse uses the
                    // current culture, so the stored text must match it.
                    double l = double.Parse(w.Attributes["Length"]);
                    // A member starts a new batch only if half its length would overflow. Example
                    // with a limit of 10: lengths 6 and 6 give 0+3 and 6+3, both within 10, so the
                    // batch totals 12. A following 4 gives 12+2=14, which closes that batch at 12.
                    if (length + l / 2 > batchLength)
                    {
                        current.Attributes.Add("Length", length.ToString());
                        sub.Add(current);

                        current = new Work((sub.Count + 1).ToString());
                        length = 0;
                    }
                    current.Children.Add(w);
                    length += l;
                }
                if (current.Children.Count > 0)
                {
                    current.Attributes.Add("Length", length.ToString());
                    sub.Add(current);
                }
                // The group's original members are replaced by the batches, which now own them as
                // children.
                work.Children.Clear();
                work.Children.AddRange(sub);
            }
            return batchedWorks;
        }
    }
}
