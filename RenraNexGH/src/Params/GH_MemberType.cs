/*
 * Wraps a member type for Grasshopper and turns a text Guid into one. It looks in the active
 * project first, then in the type library; a type found only in the library is first added to the
 * project through AddMemberType. Any other input, or text that is not a Guid, makes the cast fail.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Core.AnalyticalSupport;
using RenraNex.Core.BaseStudTypes;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexGH.Params.Helpers;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Enumerations;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Linq;

namespace RenraNexGH.Params
{
    public class GH_MemberType : GH_RenraNexObjectGoo< IMemberType>
    {
        public GH_MemberType() { }

        public GH_MemberType(IMemberType membertype)
        {
            Value = membertype;
        }

        public override bool IsValid => Value != null;
        public override string TypeName => "MemberType";
        public override string TypeDescription => "RenraNex Member Type";

        public override IGH_Goo Duplicate()
        {
            // The copy shares the same member type object with this wrapper.
            return new GH_MemberType(Value);
        }

        public override bool CastFrom(object source)
        {
            if (source == null) { return false; }

            if (source is GH_String ghString)
            {
                if (Guid.TryParse(ghString.Value, out Guid id))
                {
                    // First Looks in Project Member Types
                    if (RenraNex.Projects.RenraNexProject.ActiveProject.MemberTypes.TryGet(id, out IMemberType memberType))
                    {
                        Value = memberType;
                        return true;
                    }
                    // Then Checks the Library to Add from
                    else if (RenraNex.Projects.TypeLibrary.Instance.MemberTypes.TryGet(id, out memberType))
                    {
                        // Adding it to the project first means a later cast of the same Guid
                        // succeeds on the project lookup.
                        RenraNex.Projects.RenraNexProject.ActiveProject.AddMemberType(memberType);
                        Value = RenraNex.Projects.TypeLibrary.Instance.MemberTypes[memberType.Id];
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
