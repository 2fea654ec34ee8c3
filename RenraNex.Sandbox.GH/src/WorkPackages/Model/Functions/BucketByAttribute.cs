/*
 * Groups a flat list of works by the value of one attribute and returns a single unnamed root
 * holding one child per distinct value.
 */
namespace RenraNex.Sandbox.GH.WorkPackages.Model.Functions
{
    using System.Collections.Generic;

    using STUDIO.Core.Utility.Interfaces;
    using STUDIO.Core.DataStructures.Attributes;


    public static class BucketByAttribute
    {
        /// <summary>
        /// Each group becomes a Work named after the attribute value, with that value also stored
        /// under the key, so downstream code can read the grouping back from attributes.
        /// </summary>
        public static IWork Bucket(List<IWork> works, string key) 
        {
            var parts = new Dictionary<string, List<IWork>>();
            foreach(var work in works)
            {
                // Works lacking the key are grouped together under the empty string rather than
                // being dropped.
                var value = work.Attributes.TryGetValue(key, out var attributeValue) ? attributeValue : string.Empty;
                if (!parts.ContainsKey(value))
                {
                    parts.Add(value, new List<IWork>());
                }
                parts[value].Add(work);
            }

            var result = new Work(string.Empty);
            foreach (var kvp in parts)
            {
                var sub = new Work(kvp.Key);
                sub.Children.AddRange(kvp.Value);
                sub.Attributes.Add(key, kvp.Key);
                result.Children.Add(sub);
            }
            return result;
        }
    }
}
