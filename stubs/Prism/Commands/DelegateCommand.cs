// Stand-in for Prism (not served here): DelegateCommand, an ICommand over an Action.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// An ICommand that runs an Action; CanExecute asks the optional Func, or is true without one.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>
        /// Never raised: nothing in the program asks for CanExecute to be queried again.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return canExecute();
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}
