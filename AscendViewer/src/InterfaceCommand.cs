using System;
using System.Windows.Input;

namespace AscendViewer {
    /// <summary>
    /// A command that runs an action. Whether it can run is asked again whenever the
    /// CommandManager suggests it, so buttons follow the state that canExecute reads.
    /// </summary>
    public class InterfaceCommand : ICommand {
        private Action _execute;
        private Func<bool> _canExecute;

        public InterfaceCommand(Action execute, Func<bool> canExecute = null) {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter) {
            _execute();
        }
    }
}
