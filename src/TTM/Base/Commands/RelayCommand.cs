using System;
using System.Diagnostics;
using System.Windows.Input;

namespace TTM.Base.Commands
{

    /// <summary>
    /// Relay command which is setting the ability to abort a command execution
    /// by invoking the canExecute Action.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;


        #region constructor and members

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            _execute = execute;
            _canExecute = canExecute;
        }


        #endregion


        #region methods

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            try
            {
                return _canExecute?.Invoke(parameter) ?? true;
            }
            catch (Exception)
            {
                // Try for other VMs without EA
            }

            return false;
        }

        /// <summary>
        /// Hooked to the CommandManager, so bound controls ask CanExecute again whenever WPF
        /// suggests a requery.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute.Invoke(parameter);
        }

        #endregion
    }
}
