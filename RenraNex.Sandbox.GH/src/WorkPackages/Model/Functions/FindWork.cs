/*
 * Walks a work tree depth-first and returns every work matching the condition, each parent ahead
 * of its descendants.
 */
namespace RenraNex.Sandbox.GH.WorkPackages.Model.Functions
{
    using System.Collections.Generic;

    using STUDIO.Core.Conditions;

    public static class FindWork
    {
        public static List<IWork> Find(IWork work, ICondition<IWork> condition)
        {
            var result = new List<IWork>();
            if (condition.Check(work))
            {
                result.Add(work);
            }
            foreach(var child in work.Children)
            {
                // Recursion depth equals tree depth.
                result.AddRange(Find(child, condition));
            }
            return result;
        }
    }
}
