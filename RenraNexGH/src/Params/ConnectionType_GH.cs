/*
 * Wraps a ConnectionType as Grasshopper data and can build one from text holding its Guid. The
 * Guid is looked up first in the active project and then in the type library.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.Projects;
using System;

namespace RenraNexGH.Params
{
    public class ConnectionType_GH : GH_Goo<ConnectionType>
    {
        public ConnectionType_GH() { }

        public ConnectionType_GH(ConnectionType connectionType)
        {
            Value = connectionType;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "ConnectionTypeGH";

        public override string TypeDescription => "RenraNex ConnectionType";

        public override IGH_Goo Duplicate() => new ConnectionType_GH(Value);

        public override string ToString() => Value.ToString();

        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            var ghString = source as GH_String;

            if (ghString != null)
            {
                // The cast returns false when the text is not a Guid or when the Guid is found in
                // neither collection.
                if (Guid.TryParse(ghString.Value, out Guid id))
                {
                    if (RenraNexProject.ActiveProject.ConnectionTypes.TryGet(id, out ConnectionType cType))
                    {
                        Value = cType;
                        return true;
                    }
                    else if (TypeLibrary.Instance.ConnectionTypes.TryGet(id, out ConnectionType libCType))
                    {
                        // A type found only in the library is added to the active project first,
                        // so later casts of the same Guid resolve through the project branch.
                        RenraNexProject.ActiveProject.AddConnectionType(libCType);
                        Value = TypeLibrary.Instance.ConnectionTypes[id];
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
