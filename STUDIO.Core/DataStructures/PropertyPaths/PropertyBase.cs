// Base of property segments: implement Name and Get.
using System.Text.Json.Serialization;
using STUDIO.Core.DataStructures.PropertyPaths.Abstractions;

namespace STUDIO.Core.DataStructures.PropertyPaths
{
    public abstract class PropertyBase<TIn, TOut> : IProperty
    {
        public abstract string Name { get; }
        [JsonIgnore] public Type InputType => typeof(TIn);
        [JsonIgnore] public Type OutputType => typeof(TOut);

        public abstract TOut Get(TIn obj);

        /// <summary>
        /// Untyped entry for callers holding only an IProperty: an input that is not a TIn, null
        /// included, yields null without calling Get, otherwise Get's result is returned boxed.
        /// </summary>
        public object GetValue(object obj) => obj is TIn input ? Get(input) : null;

        public override string ToString() => Name;
    }
}
