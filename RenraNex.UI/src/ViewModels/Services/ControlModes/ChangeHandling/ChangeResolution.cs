/*
 * Holds the outcome of resolving tracked control changes as three lists of bindings: controls to
 * add, to modify and to delete. Each pattern fills one of these for a single object. The tracker
 * merges them with Append into one result, which the change handler turns into commands.
 */
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling
{
    public class ChangeResolution<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>> Add = 
            new List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>>();

        public List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>> Modify =
          new List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>>();

        public List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>> Delete =
          new List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>>();

        /// <summary>
        /// Appends the other resolution's lists onto this one in place. The other resolution is
        /// left unchanged, and duplicate bindings are kept.
        /// </summary>
        public void Append(ChangeResolution<TSFObject, TControlObject, TControlIdentifier> other)
        {
            Add.AddRange(other.Add);
            Modify.AddRange(other.Modify);
            Delete.AddRange(other.Delete);
        }
    }
}
