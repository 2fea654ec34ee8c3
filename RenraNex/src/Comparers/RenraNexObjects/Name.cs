/*
 * Orders objects by Name using string.Compare. A null object or name sorts before any non-null
 * name.
 */
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.Comparers.RenraNexObjects
{
    public class Name : IComparer<IRenraNexObject>
    {
        public int Compare(IRenraNexObject x, IRenraNexObject y)
            => string.Compare(x?.Name, y?.Name);
    }
}
