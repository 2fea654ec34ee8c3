/*
 * Base classes for Grasshopper goo. GH_InterfaceGooBase wraps a reference-typed value and leaves
 * the creation of wrappers to subclasses. GH_GenericInterfaceGooBaseIn wraps a more specific TGen
 * and converts in both directions with the non-generic TBase wrapper, so generic and base params
 * can connect. SerializableGooHelpers stores a goo's value as JSON plus the assembly version, and
 * the two serializable bases run that step before the base write or read.
 */
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using System;
using System.Reflection;
using System.Text;

namespace STUDIO.GH.Params.Base
{
    public abstract class GH_InterfaceGooBase<TBase> : GH_Goo<TBase>
        where TBase : class
    {
        protected GH_InterfaceGooBase() { }
        protected GH_InterfaceGooBase(TBase value) : base(value) { }
        /// <summary>
        /// Subclasses return their own wrapper type; Duplicate relies on this.
        /// </summary>
        protected abstract GH_InterfaceGooBase<TBase> Create(TBase value);
        public override bool IsValid => Value != null;
        public override IGH_Goo Duplicate()
        {
            // Create receives Value itself, so the duplicate shares that object unless Create
            // copies it.
            return Create(Value);
        }
        public override string ToString()
        {
            return Value?.ToString() ?? $"Null {TypeName}";
        }
    }
    public abstract class GH_GenericInterfaceGooBaseIn<TBase, TArg, TGen> : GH_Goo<TGen>
        where TBase : class
        where TGen : class, TBase
    {
        protected GH_GenericInterfaceGooBaseIn() { }
        protected GH_GenericInterfaceGooBaseIn(TGen value) : base(value) { }
        protected abstract GH_GenericInterfaceGooBaseIn<TBase, TArg, TGen> Create(TGen value);
        protected abstract GH_InterfaceGooBase<TBase> CreateNonGeneric(TBase value);
        public override bool CastTo<Q>(ref Q target)
        {
            // If the non-generic wrapper fits the requested Q, it becomes the target; for example,
            // a generic goo cast to its GH_InterfaceGooBase<TBase> subclass. Otherwise the base
            // cast rules apply.
            if (Value != null && CreateNonGeneric(Value) is Q nonGeneric)
            {
                target = nonGeneric;
                return true;
            }
            return base.CastTo(ref target);
        }
        public override bool IsValid => Value != null;
        public override IGH_Goo Duplicate()
        {
            return Create(Value);
        }
        public override string ToString()
        {
            return Value?.ToString() ?? $"Null {TypeName}";
        }
        /// <summary>
        /// Casts are tried in this order: a raw TGen, then a non-generic wrapper whose value is a
        /// TGen, then any object with a public readable Value property that holds a TGen, and
        /// finally the base rules.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            if (source is TGen toTgen)
            {
                Value = toTgen;
                return true;
            }
            if (source is GH_InterfaceGooBase<TBase> other
                && other.Value is TGen typed)
            {
                Value = typed;
                return true;
            }

            if (TryExtractValue(source, out object raw) && raw is TGen t)
            {
                Value = t;
                return true;
            }

            return base.CastFrom(source);
        }
        /// <summary>
        /// Looks up a public instance property named Value by reflection, so wrappers outside these
        /// base classes can also supply a TGen.
        /// </summary>
        private static bool TryExtractValue(object source, out object value)
        {
            value = null;
            PropertyInfo prop = source.GetType().GetProperty("Value", BindingFlags.Public | BindingFlags.Instance);
            if (prop == null) return false;
            if (!prop.CanRead) return false;

            value = prop.GetValue(source);
            return true;
        }
    }
    internal static class SerializableGooHelpers
    {
        internal static bool Write<T>(GH_Goo<T> goo, GH_IWriter writer)
        {
            // A null value writes nothing and reports failure.
            if (goo.Value == null) return false;


            // Only Major, Minor and Revision are written; the Build number is not.
            Version version = goo.GetType().Assembly.GetName().Version;
            writer.SetVersion("Version", version.Major, version.Minor, version.Revision);

            // The generic overload is used, so T decides which properties are serialized.
            string json = System.Text.Json.JsonSerializer.Serialize(goo.Value);
            if (json == null) return false;

            writer.SetString("Json", json);
            return true;
        }
        internal static bool Read<T>(GH_Goo<T> goo, GH_IReader reader)
        {
            // The stored version is read but not checked.
            var _ = reader.GetVersion("Version");
            string json = reader.GetString("Json");
            if (json == null) return false;



            // A JSON null deserializes to null, which leaves the goo unchanged and fails the read.
            T instance = System.Text.Json.JsonSerializer.Deserialize<T>(json);
            if (instance == null) return false;

            goo.Value = instance;

            return true;
        }
    }
    public abstract class GH_SerializableGeometricGoo<T> : GH_GeometricGoo<T>
    {
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The JSON is written first. If that fails, the base write is skipped and the whole
            // write fails; Read follows the same order.
            if (!SerializableGooHelpers.Write(this, writer)) return false;
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if(!SerializableGooHelpers.Read(this, reader)) return false;
            return base.Read(reader);
        }
        public override string ToString() => Value?.ToString() ?? $"Null {TypeName}";

    }
    public abstract class GH_SerializableGoo<T> : GH_Goo<T>
    {
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (!SerializableGooHelpers.Write(this, writer)) return false;
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (!SerializableGooHelpers.Read(this, reader)) return false;
            return base.Read(reader);
        }
        public override string ToString() => Value?.ToString() ?? $"Null {TypeName}";
    }
}
