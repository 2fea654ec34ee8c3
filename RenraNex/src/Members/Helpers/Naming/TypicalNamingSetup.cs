/*
 * Gives every member handed to it the same fixed Name and returns the same list, renamed in place,
 * in its original order.
 */
using System.Collections.Generic;
using STUDIO.Core.Conditions;
using RenraNex.Members;

namespace RenraNex.Members.Helpers.Naming
{
    public class TypicalNamingSetup : INamingSetup
    {
        public ICondition<Member> Condition { get; }

        public string Name { get; }

        public TypicalNamingSetup(string name, ICondition<Member> condition)
        {
            Name = name;
            Condition = condition;
        }

        public List<Member> ApplyNamesAndSort(List<Member> members)
        {
            foreach (Member m in members)
            {
                m.Name = Name;
            }

            return members;
        }
    }
}
