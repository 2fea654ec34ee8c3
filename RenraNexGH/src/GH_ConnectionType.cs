/*
 * Grasshopper goo for a ConnectionType that can also be built from text holding a GUID. CastFrom
 * looks the id up in the active project first. If the project does not have it, CastFrom takes the
 * type from the shared type library and adds it to the active project, so later lookups can find
 * it there.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.Projects;
using System;

namespace RenraNexGH
{
    public class GH_ConnectionType : GH_RenraNexObjectGoo<ConnectionType>
    {
        public GH_ConnectionType() : base() { }

        public GH_ConnectionType(ConnectionType connectionType) : base() { Value = connectionType;}

        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Type";

        public override string TypeDescription => "RenraNex ConnectionType";

        public override IGH_Goo Duplicate()
        {
            return new GH_ConnectionType(Value);
        }

        public override bool CastFrom(object source)
        {

            if (source == null) { return false; }

            // Only string goo whose text parses as a GUID is considered. Any other input, or an id
            // found in neither collection, returns false.
            if (source is GH_String && Guid.TryParse((source as GH_String).Value, out Guid connectionTypeID))
            {
                if (RenraNex.Projects.RenraNexProject.ActiveProject.ConnectionTypes.TryGet(connectionTypeID, out ConnectionType retrievedConnectionType))
                {
                    Value = retrievedConnectionType;
                    return true;
                }

                if (TypeLibrary.Instance.ConnectionTypes.TryGet(connectionTypeID, out ConnectionType libraryConnectionType))
                {
                    RenraNex.Projects.RenraNexProject.ActiveProject.AddConnectionType(libraryConnectionType);
                    Value = TypeLibrary.Instance.ConnectionTypes[libraryConnectionType.Id];

                    return true;
                }
            }

            return false;
        }
    }
}
