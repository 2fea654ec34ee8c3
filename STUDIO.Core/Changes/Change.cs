// Base class of typed changes.
using STUDIO.Core.Changes.Abstractions;

namespace STUDIO.Core.Changes
{
    /// <summary>Base of typed changes: subclasses implement Apply(T); the untyped Apply casts to T.</summary>
    [Serializable]
    public abstract class Change<T> : IChange<T>
    {
        protected Change()
        {
        }

        public abstract void Apply(T value);

        void IChange.Apply(object target) => Apply((T)target);
    }
}
