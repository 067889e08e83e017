/*
 * Wraps a delegate as a WPF ICommand. Execute hands the parameter to the stored action. CanExecute
 * asks the optional predicate and answers true when there is none. CanExecuteChanged subscriptions
 * are forwarded to the static CommandManager.RequerySuggested event.
 */
using System;
using System.Windows.Input;

namespace GaltaLix
{
    /// <summary>
    /// A command that runs a delegate; WPF asks it again whether it can run whenever the
    /// CommandManager re-queries.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> ExecuteAction;
        private readonly Predicate<object> CanExecutePredicate;

        /// <summary>
        /// With no predicate given, CanExecute returns true for every parameter.
        /// </summary>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            ExecuteAction = execute;
            CanExecutePredicate = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to the static CommandManager event and are not stored here, so removal
            // has to go through the same event.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return CanExecutePredicate == null || CanExecutePredicate(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteAction(parameter);
        }
    }
}
