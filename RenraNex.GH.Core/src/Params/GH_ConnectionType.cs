/*
 * Goo for connection types that resolves text input through the shared asset lookup: by GUID or by
 * name, in the active project first and then in the type library.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using System;

namespace RenraNex.GH.Core.Params
{
    public class GH_ConnectionType : GH_AssetBase<IConnectionType>
    {
        public GH_ConnectionType() { }

        public GH_ConnectionType(IConnectionType connectionType) { Value = connectionType; }
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Type";
        public override string TypeDescription => "RenraNex ConnectionType";

        public override IGH_Goo Duplicate()
        {
            return new GH_ConnectionType(Value);
        }

        /// <summary>
        /// Any source other than text falls through to the base and fails.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            return base.CastFrom(source);
        }
    }
}
