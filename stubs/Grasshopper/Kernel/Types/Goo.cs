// Stand-in for Grasshopper (Grasshopper is not available here): goo (wrapped data) and its casts.
using System.Drawing;
using System.Globalization;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Real Grasshopper's IGH_Goo also declares TypeDescription and Duplicate; in this stub only
    /// GH_Goo&lt;T&gt; has them, so code that holds just an IGH_Goo cannot reach them.
    /// </summary>
    public interface IGH_Goo
    {
        bool IsValid { get; }
        string TypeName { get; }
        bool CastFrom(object source);
        bool CastTo<T>(out T target);
        object ScriptVariable();
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;

        protected GH_Goo() { }
        protected GH_Goo(T internal_data) { m_value = internal_data; }

        public virtual T Value { get => m_value; set => m_value = value; }
        public abstract bool IsValid { get; }
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        public abstract IGH_Goo Duplicate();
        public override string ToString() => m_value?.ToString() ?? "Null";
        public virtual object ScriptVariable() => Value;

        public virtual bool CastFrom(object source) => false;
        public virtual bool CastTo<Q>(ref Q target)
        {
            if (m_value is Q q) { target = q; return true; }
            return false;
        }
        bool IGH_Goo.CastTo<Q>(out Q target)
        {
            target = default;
            return CastTo(ref target);
        }

        public virtual bool Read(GH_IReader reader) => true;
        public virtual bool Write(GH_IWriter writer) => true;
    }

    /// <summary>Conversions between plain values, shared by the goo types and the solver.</summary>
    internal static partial class GooConvert
    {
        internal static object Unwrap(object source) => source is IGH_Goo goo ? goo.ScriptVariable() : source;

        internal static bool ToDouble(object source, out double value)
        {
            value = 0;
            switch (Unwrap(source))
            {
                case double d: value = d; return true;
                case float f: value = f; return true;
                case int i: value = i; return true;
                case long l: value = l; return true;
                case bool b: value = b ? 1 : 0; return true;
                case Enum e: value = Convert.ToDouble(e); return true;
                case string s: return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                default: return false;
            }
        }

        internal static bool ToInt(object source, out int value)
        {
            value = 0;
            object raw = Unwrap(source);
            if (raw is string s) return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                || (ToDouble(s, out double ds) && Round(ds, out value));
            return ToDouble(raw, out double d) && Round(d, out value);
        }

        private static bool Round(double d, out int value)
        {
            value = 0;
            if (double.IsNaN(d) || d > int.MaxValue || d < int.MinValue) return false;
            value = (int)Math.Round(d);
            return true;
        }

        internal static bool ToBool(object source, out bool value)
        {
            value = false;
            object raw = Unwrap(source);
            if (raw is bool b) { value = b; return true; }
            if (raw is string s)
            {
                switch (s.Trim().ToLowerInvariant())
                {
                    case "true": case "yes": case "1": value = true; return true;
                    case "false": case "no": case "0": value = false; return true;
                    default: return false;
                }
            }
            if (ToDouble(raw, out double d)) { value = d != 0; return true; }
            return false;
        }

        internal static bool ToText(object source, out string value)
        {
            object raw = Unwrap(source);
            value = raw switch
            {
                null => null,
                string s => s,
                double d => d.ToString(CultureInfo.InvariantCulture),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => raw.ToString(),
            };
            return value != null;
        }

        /// <summary>
        /// Converts goo to the type asked for: the goo itself, its own CastTo, its plain value,
        /// or (for goo targets and plain values with a goo of their own) that goo's CastFrom.
        /// </summary>
        internal static bool TryConvert<Q>(IGH_Goo goo, out Q result)
        {
            result = default;
            if (goo == null) return false;
            if (goo is Q same) { result = same; return true; }
            if (goo.CastTo(out Q cast) && cast != null) { result = cast; return true; }
            object raw = goo.ScriptVariable();
            if (raw is Q plain) { result = plain; return true; }

            Type target = typeof(Q);
            if (typeof(IGH_Goo).IsAssignableFrom(target))
            {
                if (!target.IsAbstract && !target.IsInterface && target.GetConstructor(Type.EmptyTypes) != null)
                {
                    var made = (IGH_Goo)Activator.CreateInstance(target);
                    if (made.CastFrom(goo) || (raw != null && !ReferenceEquals(raw, goo) && made.CastFrom(raw))) { result = (Q)made; return true; }
                    return false;
                }
                if (ToGoo(raw) is Q wrapped) { result = wrapped; return true; }
                return false;
            }

            var gooForTarget = GooFor(target);
            if (gooForTarget != null && gooForTarget.CastFrom(goo) && gooForTarget.ScriptVariable() is Q converted)
            {
                result = converted;
                return true;
            }
            return false;
        }

        /// <summary>The goo that holds values of a plain type, if there is one.</summary>
        private static IGH_Goo GooFor(Type type)
        {
            if (type == typeof(double)) return new GH_Number();
            if (type == typeof(int)) return new GH_Integer();
            if (type == typeof(bool)) return new GH_Boolean();
            if (type == typeof(string)) return new GH_String();
            if (type == typeof(Guid)) return new GH_Guid();
            if (type == typeof(Color)) return new GH_Colour();
            return GeometryGooFor(type);
        }

        /// <summary>Wraps a plain value in the goo Grasshopper would use for it.</summary>
        internal static IGH_Goo ToGoo(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_Goo goo: return goo;
                case double d: return new GH_Number(d);
                case float f: return new GH_Number(f);
                case int i: return new GH_Integer(i);
                case bool b: return new GH_Boolean(b);
                case string s: return new GH_String(s);
                case Guid g: return new GH_Guid(g);
                case Color c: return new GH_Colour(c);
                default: return GeometryGoo(data) ?? new GH_ObjectWrapper(data);
            }
        }
    }

    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double number) : base(number) { }
        public override bool IsValid => !double.IsNaN(m_value) && !double.IsInfinity(m_value);
        public override string TypeName => "Number";
        public override string TypeDescription => "A double precision floating point number";
        public override IGH_Goo Duplicate() => new GH_Number(m_value);
        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);
        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToDouble(source, out double d)) return false;
            m_value = d;
            return true;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(int) || typeof(Q) == typeof(GH_Integer))
            {
                if (!GooConvert.ToInt(m_value, out int i)) return false;
                target = typeof(Q) == typeof(int) ? (Q)(object)i : (Q)(object)new GH_Integer(i);
                return true;
            }
            if (typeof(Q) == typeof(GH_String)) { target = (Q)(object)new GH_String(ToString()); return true; }
            if (typeof(Q) == typeof(GH_Boolean)) { target = (Q)(object)new GH_Boolean(m_value != 0); return true; }
            return base.CastTo(ref target);
        }
    }

    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int number) : base(number) { }
        public override bool IsValid => true;
        public override string TypeName => "Integer";
        public override string TypeDescription => "A 32-bit signed integer";
        public override IGH_Goo Duplicate() => new GH_Integer(m_value);
        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);
        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToInt(source, out int i)) return false;
            m_value = i;
            return true;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(double)) { target = (Q)(object)(double)m_value; return true; }
            if (typeof(Q) == typeof(GH_Number)) { target = (Q)(object)new GH_Number(m_value); return true; }
            if (typeof(Q) == typeof(GH_String)) { target = (Q)(object)new GH_String(ToString()); return true; }
            if (typeof(Q) == typeof(GH_Boolean)) { target = (Q)(object)new GH_Boolean(m_value != 0); return true; }
            return base.CastTo(ref target);
        }
    }

    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }
        public override bool IsValid => true;
        public override string TypeName => "Boolean";
        public override string TypeDescription => "A boolean value (True or False)";
        public override IGH_Goo Duplicate() => new GH_Boolean(m_value);
        public override string ToString() => m_value ? "True" : "False";
        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToBool(source, out bool b)) return false;
            m_value = b;
            return true;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Number)) { target = (Q)(object)new GH_Number(m_value ? 1 : 0); return true; }
            if (typeof(Q) == typeof(GH_Integer)) { target = (Q)(object)new GH_Integer(m_value ? 1 : 0); return true; }
            if (typeof(Q) == typeof(GH_String)) { target = (Q)(object)new GH_String(ToString()); return true; }
            return base.CastTo(ref target);
        }
    }

    public class GH_String : GH_Goo<string>
    {
        public GH_String() { m_value = string.Empty; }
        public GH_String(string text) : base(text) { }
        public override bool IsValid => m_value != null;
        public override string TypeName => "Text";
        public override string TypeDescription => "A string of characters";
        public override IGH_Goo Duplicate() => new GH_String(m_value);
        public override string ToString() => m_value ?? "Null";
        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToText(source, out string s)) return false;
            m_value = s;
            return true;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Number) && GooConvert.ToDouble(m_value, out double d)) { target = (Q)(object)new GH_Number(d); return true; }
            if (typeof(Q) == typeof(GH_Integer) && GooConvert.ToInt(m_value, out int i)) { target = (Q)(object)new GH_Integer(i); return true; }
            if (typeof(Q) == typeof(GH_Boolean) && GooConvert.ToBool(m_value, out bool b)) { target = (Q)(object)new GH_Boolean(b); return true; }
            if (typeof(Q) == typeof(double) && GooConvert.ToDouble(m_value, out double d2)) { target = (Q)(object)d2; return true; }
            if (typeof(Q) == typeof(int) && GooConvert.ToInt(m_value, out int i2)) { target = (Q)(object)i2; return true; }
            if (typeof(Q) == typeof(bool) && GooConvert.ToBool(m_value, out bool b2)) { target = (Q)(object)b2; return true; }
            return base.CastTo(ref target);
        }
    }

    public class GH_Guid : GH_Goo<Guid>
    {
        public GH_Guid() { }
        public GH_Guid(Guid id) : base(id) { }
        public override bool IsValid => true;
        public override string TypeName => "Guid";
        public override string TypeDescription => "A Globally Unique Identifier";
        public override IGH_Goo Duplicate() => new GH_Guid(m_value);
        public override string ToString() => m_value.ToString();
        public override bool CastFrom(object source)
        {
            object raw = GooConvert.Unwrap(source);
            if (raw is Guid g) { m_value = g; return true; }
            if (raw is string s && Guid.TryParse(s, out g)) { m_value = g; return true; }
            return false;
        }
    }

    public class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color colour) : base(colour) { }
        public override bool IsValid => true;
        public override string TypeName => "Colour";
        public override string TypeDescription => "A colour (ARGB)";
        public override IGH_Goo Duplicate() => new GH_Colour(m_value);
        public override string ToString() => $"{m_value.R},{m_value.G},{m_value.B}";
        public override bool CastFrom(object source)
        {
            object raw = GooConvert.Unwrap(source);
            if (raw is Color c) { m_value = c; return true; }
            if (raw is int argb) { m_value = Color.FromArgb(argb); return true; }
            if (raw is string s)
            {
                var parts = s.Split(',');
                if (parts.Length == 3 && parts.All(p => int.TryParse(p.Trim(), out _)))
                {
                    var v = parts.Select(p => Math.Max(0, Math.Min(255, int.Parse(p.Trim())))).ToArray();
                    m_value = Color.FromArgb(v[0], v[1], v[2]);
                    return true;
                }
                try { m_value = ColorTranslator.FromHtml(s.Trim()); return !m_value.IsEmpty; }
                catch (Exception) { return false; }
            }
            return false;
        }
    }

    /// <summary>Wraps any object that has no goo of its own.</summary>
    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object data) : base(data) { }
        public override bool IsValid => m_value != null;
        public override string TypeName => m_value == null ? "Null" : m_value.GetType().Name;
        public override string TypeDescription => "A wrapped object";
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(m_value);
        public override bool CastFrom(object source)
        {
            m_value = GooConvert.Unwrap(source);
            return m_value != null;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (m_value is Q q) { target = q; return true; }
            if (m_value is IGH_Goo goo && goo.CastTo(out Q inner)) { target = inner; return true; }
            if (typeof(IGH_Goo).IsAssignableFrom(typeof(Q)) && !typeof(Q).IsAbstract && !typeof(Q).IsInterface)
            {
                var made = (IGH_Goo)Activator.CreateInstance(typeof(Q));
                if (made.CastFrom(m_value)) { target = (Q)made; return true; }
            }
            return false;
        }
    }
}
