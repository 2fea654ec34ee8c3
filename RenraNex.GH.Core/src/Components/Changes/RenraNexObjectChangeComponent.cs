/*
 * Specializes the generic change component for any object behind the IRenraNexObject interface,
 * labelling it "RenraNex Object" with nickname "O". Its copy hook works only for objects that also
 * implement IPrototype<IRenraNexObject>.
 */
using Grasshopper.Kernel;
using GH_IO.Serialization;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Components.Changes;
using System;
using System.Windows.Forms;

namespace RenraNex.GH.Core.Components.Changes
{
    public abstract class RenraNexObjectChangeComponent : ChangeComponent<IRenraNexObject, GH_RenraNexObject, RenraNexObject_Param>
    {
        protected override string ObjectName => "RenraNex Object";
        protected override string ObjectNickname => "O";
        protected override string ObjectDescription => "RenraNex Object";

        protected RenraNexObjectChangeComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected override IRenraNexObject DuplicateObject(IRenraNexObject original)
        {
            // Duplication is opt-in. An object lacking IPrototype<IRenraNexObject> is not returned
            // uncopied; it throws InvalidOperationException naming its runtime type.
            if (original is IPrototype<IRenraNexObject> p) return p.Duplicate();
            throw new InvalidOperationException($"The object of type {original.GetType().Name} does not support duplication.");
        }
    }
}
