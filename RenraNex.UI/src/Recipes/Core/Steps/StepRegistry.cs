/*
 * Maps type ids to parameterless step factories and builds steps either by id or by letting a
 * fresh step from each factory try to load an operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.Recipes.Core.Steps
{
    public sealed class StepRegistry<TOp>
    {
        private readonly Dictionary<string, Func<IStep<TOp>>> _factories = new(StringComparer.Ordinal);

        /// <summary>
        /// A repeated typeId replaces the earlier factory.
        /// </summary>
        public void Register<TStep>(string typeId) where TStep : IStep<TOp>, new()
            => _factories[typeId] = () => new TStep();

        public IEnumerable<(string typeId, string name, string? section)> List()
            => _factories.Select(kv => { var s = kv.Value(); return (kv.Key, s.Name, s.Section); });

        public IStep<TOp>? Create(string typeId) => _factories.TryGetValue(typeId, out var f) ? f() : null;

        /// <summary>
        /// Returns the first fresh step, in dictionary enumeration order, whose TryLoadFrom accepts
        /// op, or null when none does.
        /// </summary>
        public IStep<TOp>? CreateFromOp(TOp op)
        {
            foreach (var f in _factories.Values)
            {
                var s = f();
                if (s.TryLoadFrom(op)) return s;
            }
            return null;
        }
    }
}
