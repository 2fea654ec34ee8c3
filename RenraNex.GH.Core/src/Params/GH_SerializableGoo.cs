/*
 * Provides two goo bases, one geometric and one plain, that save their value as a JSON string
 * before the base Write and Read run. Both use SerializableGooHelpers. Writing stores the active
 * project's version and the JSON text, and reading deserializes that text back into Value. If the
 * helper fails on a null value, missing JSON or a null result, the method returns false and the
 * base call never runs.
 */
using System;
using System.Text.Json;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using RenraNex.Projects;

namespace RenraNex.GH.Core.Params
{
    public abstract class GH_SerializableGeometricGoo<T> : GH_GeometricGoo<T>
    {
        public override bool Write(GH_IWriter writer)
        {
            // The JSON and version are written first; base.Write runs only if that succeeded.
            if (!SerializableGooHelpers.Write(this, writer))
            {
                return false;
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // The base read runs only after Value has been restored from JSON.
            if (!SerializableGooHelpers.Read(this, reader))
            {
                return false;
            }

            return base.Read(reader);
        }

        public override string ToString()
        {
            return Value?.ToString() ?? $"Null {TypeName}";
        }
    }

    public abstract class GH_SerializableGoo<T> : GH_Goo<T>
    {
        public override bool Write(GH_IWriter writer)
        {
            if (!SerializableGooHelpers.Write(this, writer))
            {
                return false;
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            if (!SerializableGooHelpers.Read(this, reader))
            {
                return false;
            }

            return base.Read(reader);
        }

        public override string ToString()
        {
            return Value?.ToString() ?? $"Null {TypeName}";
        }
    }
}

namespace RenraNex.GH.Core.Params
{
    internal static class SerializableGooHelpers
    {
        /// <summary>
        /// A null Value makes this return false before anything is written to the writer.
        /// </summary>
        internal static bool Write<T>(GH_Goo<T> goo, GH_IWriter writer)
        {
            if (goo.Value == null)
            {
                return false;
            }

            var version = RenraNexProject.ActiveProject.RenraNexVersion;
            // The version is stored as major, minor and revision from the active project; Read
            // fetches it but does not compare it.
            writer.SetVersion("Version", version.Major, version.Minor, version.Revision);

            // The generic type is inferred as T, so System.Text.Json serializes the members of the
            // declared type T, not of the runtime type.
            var json = JsonSerializer.Serialize(goo.Value);
            if (json == null)
            {
                return false;
            }

            writer.SetString("Json", json);
            return true;
        }

        internal static bool Read<T>(GH_Goo<T> goo, GH_IReader reader)
        {
            _ = reader.GetVersion("Version");
            var json = reader.GetString("Json");
            if (json == null)
            {
                return false;
            }

            // Malformed JSON makes System.Text.Json throw a JsonException; a JSON null literal
            // gives null and returns false.
            var value = JsonSerializer.Deserialize<T>(json);
            if (value == null)
            {
                return false;
            }

            goo.Value = value;
            return true;
        }
    }
}
