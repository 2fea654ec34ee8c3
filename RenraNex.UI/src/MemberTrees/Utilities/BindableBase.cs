/*
 * Base for view models that notify bindings of property changes: Set stores a value and raises
 * PropertyChanged with the caller's property name only when object.Equals reports a difference,
 * and returns whether it changed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenraNex.UI.MemberTrees.Utilities
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value)) return false;
            field = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); return true;
        }
        protected void Raise([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
