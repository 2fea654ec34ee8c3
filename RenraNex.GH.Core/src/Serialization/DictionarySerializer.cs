/*
 * Adds extension methods that write a string-keyed dictionary into a Grasshopper archive chunk and
 * read it back. Writing stores a Count and one Pair_i sub-chunk per entry holding Key and Value.
 * Reading walks the same indices from 0 to Count-1, so both sides must agree on the chunk key and
 * the value type. Value types are limited to bool, double, int and string, each mapped to the
 * matching GH_IO setter or getter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using GH_IO.Serialization;
using STUDIO.Core;
using STUDIO.Core.Geometry;

namespace RenraNex.GH.Core.Serialization
{
    public static class DictionarySerializer
    {
        public static void SetDictionary<T>(this GH_IWriter writer, string key, Dictionary<string, T> dictionary)
        {
            // Copying to a list fixes one enumeration order so each entry gets a stable index; for
            // {"a":1,"b":2} this writes Count = 2 with Pair_0 and Pair_1 under Values.
            var list = dictionary.ToList();
            var chunk = writer.CreateChunk(key);
            chunk.SetInt32("Count", list.Count);
            var valuesChunk = chunk.CreateChunk("Values");

            // The setter is looked up after the chunk, its Count and the Values chunk are already
            // created, so an unsupported T throws with those left in the writer.
            var setter = GetSetter<T>();

            for (int i = 0; i < list.Count; i++)
            {
                var pairChunk = valuesChunk.CreateChunk($"Pair_{i}");
                pairChunk.SetString("Key", list[i].Key);
                setter(pairChunk, "Value", list[i].Value);
            }
        }

        public static Dictionary<string, T> GetDictionary<T>(this GH_IReader reader, string key)
        {
            var dictionary = new Dictionary<string, T>();

            var chunk = reader.FindChunk(key);
            // A missing chunk throws rather than returning an empty dictionary; TryGetDictionary
            // turns this into false.
            if (chunk == null)
                throw new KeyNotFoundException($"Chunk with key '{key}' not found.");

            int count = chunk.GetInt32("Count");
            var valuesChunk = chunk.FindChunk("Values");
            var getter = GetGetter<T>();

            for (int i = 0; i < count; i++)
            {
                var pairChunk = valuesChunk.FindChunk($"Pair_{i}");
                string pairKey = pairChunk.GetString("Key");
                T value = getter(pairChunk, "Value");
                // Add throws on a repeated key, which data written by SetDictionary cannot hold
                // because dictionary keys are unique.
                dictionary.Add(pairKey, value);
            }

            return dictionary;
        }

        public static bool TryGetDictionary<T>(this GH_IReader reader, string key, [NotNullWhen(true)] out Dictionary<string, T>? dictionary)
        {
            // Any exception during reading, including a missing chunk, an unsupported T or a
            // malformed pair, yields false with a null dictionary.
            try
            {
                dictionary = reader.GetDictionary<T>(key);
                return true;
            }
            catch
            {
                dictionary = null;
                return false;
            }
        }

        private static Action<GH_IWriter, string, T> GetSetter<T>()
        { 
            // Each branch picks the strongly typed lambda and casts it through object, because the
            // compiler can't convert Action<..., bool> straight to Action<..., T>. The cast is
            // valid because T has just been checked to equal bool.
            if (typeof(T) == typeof(bool)) return (Action<GH_IWriter, string, T>)(object)SetBool();
            if (typeof(T) == typeof(double)) return (Action<GH_IWriter, string, T>)(object)SetDouble();
            if (typeof(T) == typeof(int)) return (Action<GH_IWriter, string, T>)(object)SetInt();
            if (typeof(T) == typeof(string)) return (Action<GH_IWriter, string, T>)(object)SetString();

            throw new NotSupportedException($"Type {typeof(T)} is not supported for dictionary serialization.");
        }

        private static Func<GH_IReader, string, T> GetGetter<T>()
        {
            if (typeof(T) == typeof(bool)) return (Func<GH_IReader, string, T>)(object)GetBool();
            if (typeof(T) == typeof(double)) return (Func<GH_IReader, string, T>)(object)GetDouble();
            if (typeof(T) == typeof(int)) return (Func<GH_IReader, string, T>)(object)GetInt();
            if (typeof(T) == typeof(string)) return (Func<GH_IReader, string, T>)(object)GetString();

            throw new NotSupportedException($"Type {typeof(T)} is not supported for dictionary deserialization.");
        }

        private static Action<GH_IWriter, string, bool> SetBool()
            => (writer, key, value) => writer.SetBoolean(key, value);

        private static Func<GH_IReader, string, bool> GetBool()
            => (reader, key) => reader.GetBoolean(key);

        private static Action<GH_IWriter, string, double> SetDouble()
            => (writer, key, value) => writer.SetDouble(key, value);
        
        private static Func<GH_IReader, string, double> GetDouble()
            => (reader, key) => reader.GetDouble(key);
        
        private static Action<GH_IWriter, string, int> SetInt()
            => (writer, key, value) => writer.SetInt32(key, value);
        
        private static Func<GH_IReader, string, int> GetInt()
            => (reader, key) => reader.GetInt32(key);
        
        private static Action<GH_IWriter, string, string?> SetString()
            => (writer, key, value) => writer.SetString(key, value);
        
        private static Func<GH_IReader, string, string?> GetString()
            => (reader, key) => reader.GetString(key);

    }

}
