/*
 * Adapts a parameterless action and an optional predicate to ICommand, ignoring the command
 * parameter; with no predicate the command is always executable, and CanExecuteChanged fires only
 * when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace RenraNex.UI.MemberTrees.Utilities
{
    public sealed class RelayCommand : ICommand
    {
        private readonly Action _execute; private readonly Func<bool> _canExecute;
        public RelayCommand(Action execute, Func<bool> canExecute = null)
        { _execute = execute ?? throw new ArgumentNullException(nameof(execute)); _canExecute = canExecute; }
        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;
        public void Execute(object parameter) => _execute();
        public event EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
