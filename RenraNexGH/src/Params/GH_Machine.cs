/*
 * Wraps a machine so Grasshopper can carry it between components, and turns a text Guid into a
 * machine. CastFrom looks the Guid up in the active project first, then in the shared type
 * library; a library hit is first added to the project.
 */
using System;
using System.Linq;
using Grasshopper.Kernel.Types;
using RenraNex.Machines;

namespace RenraNexGH.Params
{
    public class GH_Machine : GH_RenraNexObjectGoo<IMachine>
    {
        public GH_Machine() { }

        public GH_Machine(IMachine machine)
        {
            Value = machine;
        }

        public override bool IsValid => Value != null;
        public override string TypeName => "Machine";
        public override string TypeDescription => "RenraNex Machine";

        public override IGH_Goo Duplicate()
        {
            // Only the reference is passed on, so the copy and the original share one machine
            // object.
            return new GH_Machine(this.Value);
        }

        public override bool CastFrom(object source)
        {
            if (source == null) { return false; }

            if (source is GH_String ghString)
            {

                // Text that does not parse as a Guid falls through and the cast fails.
                if (Guid.TryParse(ghString.Value, out Guid id))
                {
                    // First Looks in Project Machines
                    if (RenraNex.Projects.RenraNexProject.ActiveProject.Machines.TryGet(id, out IMachine mach))
                    {
                        Value = mach;
                        return true;
                    }
                    // Then Checks the Library to Add from
                    else if (RenraNex.Projects.TypeLibrary.Instance.Machines.TryGet(id, out mach))
                    {
                        // The project must hold the machine before Value is set, so later casts of
                        // the same Guid are found on the first lookup.
                        RenraNex.Projects.RenraNexProject.ActiveProject.Machines.Add(mach);
                        Value = RenraNex.Projects.TypeLibrary.Instance.Machines[mach.Id];
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
