/*
 * Wraps an IMemberType as Grasshopper data and converts it to and from text. Going out, it becomes
 * its Name. Coming in, the text must hold its Guid, which is looked up in the active project and
 * then in the type library.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Members;
using RenraNex.Projects;
using System;

namespace RenraNexGH.Params
{
    public class MemberType_GH : GH_Goo<IMemberType>
    {
        public MemberType_GH() { }

        public MemberType_GH(IMemberType membertype)
        {
            Value = membertype;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "SF_MemberType";

        public override string TypeDescription => "RenraNex Member Type";

        public override IGH_Goo Duplicate() => new MemberType_GH(Value);

        public override string ToString() => Value.ToString();

        public override bool CastTo<Q>(ref Q target)
        {
            // This is true for any Q that a GH_String can be assigned to, such as GH_String,
            // IGH_Goo or object, and each of these receives the Name. Any other target returns
            // false.
            if (typeof(Q).IsAssignableFrom(typeof(GH_String)))
            {
                // Boxing to object first lets the value be cast to the generic Q, which C# does
                // not allow straight from GH_String.
                object ghString = new GH_String(Value.Name);
                target = (Q)ghString;
                return true;
            }

            return false;
        }

        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            var ghString = source as GH_String;

            if (ghString != null)
            {
                if (Guid.TryParse(ghString.Value, out Guid id))
                {
                    if (RenraNexProject.ActiveProject.MemberTypes.TryGet(id, out IMemberType mType))
                    {
                        Value = mType;
                        return true;
                    }
                    else if (TypeLibrary.Instance.MemberTypes.TryGet(id, out IMemberType libMType))
                    {
                        // A type found only in the library is added to the active project first,
                        // so the next cast of that Guid finds it in the project.
                        RenraNexProject.ActiveProject.AddMemberType(libMType);
                        Value = TypeLibrary.Instance.MemberTypes[id];
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
