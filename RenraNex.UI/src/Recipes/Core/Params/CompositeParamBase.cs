/*
 * Builds a param's value from child params instead of storing it. Children change only through
 * ReplaceChildren, which moves the ValueChanged subscriptions and raises StructureChanged and a
 * Children notification. A child's value change runs the OnChildValueChanged hook and then
 * re-raises this param's ValueChanged. Reading Value rebuilds it from the children, and writing it
 * pushes it into them through ApplyCompositeValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using RenraNex.UI.Recipes.Core.Params.Layout;

namespace RenraNex.UI.Recipes.Core.Params
{
    public abstract class CompositeParamBase<T> : ParamBase<T>, ICompositeParam
    {
        /// <summary>
        /// Only ReplaceChildren changes this list, which keeps it in step with the event
        /// subscriptions.
        /// </summary>
        private readonly List<IParam> _children = new List<IParam>();

        // Children (composition)
        public IReadOnlyList<IParam> Children => _children;

        // Child structure
        public event EventHandler StructureChanged;

        // Construction
        protected CompositeParamBase(string name, string nick, string desc, T @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden) { }

        // Build layout tree for composite
        public virtual ILayoutNode BuildLayout()
        {
            // StackNode copies the projected sequence, so the layout is a snapshot of the children
            // at call time.
            return new StackNode(StackOrientation.Vertical, Children.Select(c => new ParamNode(c)));
        }

        // Reset composite and children
        public override void Reset()
        {
            // base.Reset applies the default through ApplyNewValue, which here goes to
            // ApplyCompositeValue; each child is then reset on its own.
            base.Reset();
            foreach (var child in _children)
                child.Reset();
        }

        // Child queries
        protected int IndexOfChild(IParam child) => _children.IndexOf(child);

        // Child structure
        protected TParam AddChild<TParam>(TParam child) where TParam : IParam
        {
            ReplaceChildren(_children.Concat(new[] { (IParam)child }));
            return child;
        }

        protected bool RemoveChild(IParam child)
        {
            // The early return avoids a structure event when the child is absent; otherwise every
            // occurrence of that reference is dropped.
            if (!_children.Contains(child)) return false;

            ReplaceChildren(_children.Where(c => c != child));
            return true;
        }

        protected void ClearChildren()
        {
            if (_children.Count == 0) return;
            ReplaceChildren(Array.Empty<IParam>());
        }

        protected void ReplaceChildren(IEnumerable<IParam> newChildren)
        {
            var items = newChildren.ToList();
            // A child that is also in the new list is subscribed again below, so it ends with one
            // handler unless it is listed twice.
            foreach (var child in _children)
                child.ValueChanged -= ChildValueChanged;

            _children.Clear();
            // newChildren may be a lazy query over _children itself (AddChild, RemoveChild), so it
            // is materialised before the list is cleared.
            foreach (var child in items)
            {
                _children.Add(child);
                child.ValueChanged += ChildValueChanged;
            }

            StructureChanged?.Invoke(this, EventArgs.Empty);
            Raise(nameof(Children));
        }

        // Child value propagation
        private void ChildValueChanged(object sender, EventArgs e)
        {
            if (sender is not IParam child) return;

            OnChildValueChanged(child);
            RaiseValueChanged(this);
        }

        protected abstract void OnChildValueChanged(IParam child);

        // Value access
        protected abstract T BuildValueFromChildren();
        protected abstract void ApplyCompositeValue(T value);
        /// <summary>
        /// The stored field of ParamBase is never read here; each get rebuilds the value from the
        /// children.
        /// </summary>
        protected override T GetCurrentValue() => BuildValueFromChildren();
        protected override void ApplyNewValue(T value)
        {
            ApplyCompositeValue(value);
            // Children changed by ApplyCompositeValue also propagate through ChildValueChanged, so
            // listeners may get more than one notification.
            RaiseValueChanged(this);
        }
    }
}
