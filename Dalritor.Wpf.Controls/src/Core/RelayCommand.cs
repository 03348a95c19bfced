using System;
using System.Windows.Input;

namespace Dalritor.Wpf.Controls.Core
{
    /// <summary>
    /// Command that runs a delegate. CanExecute asks the given condition (true when none is
    /// given); CanExecuteChanged is raised when the owner calls OnCanExecuteChanged.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
            _execute = parameter => execute();
            if (canExecute != null)
            {
                _canExecute = parameter => canExecute();
            }
        }

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Tells the bound controls to ask CanExecute again.
        /// </summary>
        public void OnCanExecuteChanged(EventArgs e = null)
        {
            CanExecuteChanged?.Invoke(this, e ?? EventArgs.Empty);
        }
    }
}
