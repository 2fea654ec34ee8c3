/*
 * Abstract Grasshopper goo base for RenraNex objects that also act as geometry. It adds a cast to
 * a Guid built from the object's Id. Write and Read round-trip the value through System.Text.Json
 * under a Json key, with a Version entry stored alongside.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using GH_IO.Serialization;
using Rhino.Display;
using Rhino.Geometry;
using RenraNex.Projects;
using RenraNex.Venues;
using RenraNexRhinoCommon.Extensions.GeometryConversion;
using System;

namespace RenraNexGH.Params
{

    /// <summary>
    /// Grasshopper goo that carries a RenraNex object as geometry and stores it in the document
    /// as JSON.
    /// </summary>
    public abstract class GH_RenraNexObjectGeometricGoo<T>
        : GH_GeometricGoo<T>
        where T : IRenraNexObject
    {
        #region Methods

        /// <summary>
        /// Overrides the base CastTo, so a caller holding the base type gets the Guid cast too.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Guid))
            {
                target = (Q)(object)new GH_Guid(this.Value.Id);
                return true;
            }

            return base.CastTo(ref target);
        }

        public override bool Write(GH_IWriter writer)
        {
            // When Value is null, no Version or Json entries are written and only the base data is
            // saved.
            if (Value != null)
            {
                // The version stamped here is the active project's RenraNex version at save time,
                // not one carried by the value.
                var version = RenraNexProject.ActiveProject.RenraNexVersion;
                writer.SetVersion("Version", version.Major, version.Minor, version.Revision);

                var json = System.Text.Json.JsonSerializer.Serialize(Value);
                if (json is null)
                {
                    return false;
                }

                writer.SetString("Json", json);
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // The stored version is read but not used, so any Json string is deserialized the same
            // way.
            _ = reader.GetVersion("Version");

            var json = reader.GetString("Json");
            if (json is null)
            {
                return false;
            }

            // Deserialization targets T, the goo's declared type. A missing key or a null result
            // makes Read return false without changing Value.
            var value = System.Text.Json.JsonSerializer.Deserialize<T>(json);
            if (value is null)
            {
                return false;
            }

            Value = value;
            return base.Read(reader);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion
    }

}
