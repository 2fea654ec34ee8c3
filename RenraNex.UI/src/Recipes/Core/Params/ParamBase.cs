/*
 * Base for named params that hold a value of type T with a fixed default. Value goes through the
 * virtual GetCurrentValue and ApplyNewValue, so simple params read and write the stored field,
 * while composites override both. Each apply raises ValueChanged after the property notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenraNex.UI.MemberTrees.Utilities;
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params
{
    public abstract class ParamBase<T> : BindableBase, IParam<T>
    {
        private readonly T _default;
        /// <summary>
        /// Used only by params that keep the base GetCurrentValue; composites bypass it.
        /// </summary>
        private T _stored;

        public string Name { get; }
        public string NickName { get; }
        public string Description { get; }
        public bool IsHidden { get; }

        public event EventHandler ValueChanged;

        protected ParamBase(string name, string nick, string desc, T @default, bool hidden = false)
        {
            Name = name;
            NickName = nick;
            Description = desc;
            _default = @default;
            _stored = @default;
            IsHidden = hidden;
        }

        public T Value
        {
            get => GetCurrentValue();
            set => ApplyNewValue(value);
        }

        public virtual void Reset() => ApplyNewValue(_default);

        protected virtual T GetCurrentValue() => _stored;

        protected virtual void ApplyNewValue(T value)
        {
            Set(ref _stored, value, nameof(Value));
            // This fires whether or not the value differed, because the result of Set isn't
            // checked.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseValueChanged(object sender = null)
        {
            Raise(nameof(Value));
            ValueChanged?.Invoke(sender ?? this, EventArgs.Empty);
        }
    }
}
