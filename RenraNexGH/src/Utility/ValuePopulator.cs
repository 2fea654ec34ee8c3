/*
 * Fills Grasshopper value lists as drop-downs of every member type or connection type in the type
 * library. Each item shows the type's Name and uses its Id as the value.
 */
using Grasshopper.Kernel.Special;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNexGH.Utility
{
    class ValuePopulator
    {
        public static void MemberTypeSelect(GH_ValueList valueList)
        {
            valueList.ListMode = GH_ValueListMode.DropDown;
            // Existing items are cleared first, so calling this again replaces the list instead of
            // adding to it.
            valueList.ListItems.Clear();

            var items = new List<GH_ValueListItem>();

            foreach (var mType in TypeLibrary.Instance.MemberTypes)
            {
                // The Id is wrapped in double quotes so the item's expression evaluates as text,
                // which is the form MemberType_GH.CastFrom parses as a Guid.
                items.Add(new GH_ValueListItem(mType.Name, string.Format("\"{0}\"", mType.Id.ToString())));
            }

            valueList.ListItems.AddRange(items);
        }

        public static void ConnectionTypeSelect(GH_ValueList valueList)
        {
            valueList.ListMode = GH_ValueListMode.DropDown;
            valueList.ListItems.Clear();

            var items = new List<GH_ValueListItem>();

            foreach (var cType in TypeLibrary.Instance.ConnectionTypes)
            {
                items.Add(new GH_ValueListItem(cType.Name, string.Format("\"{0}\"", cType.Id.ToString())));
            }

            valueList.ListItems.AddRange(items);
        }
    }
}
