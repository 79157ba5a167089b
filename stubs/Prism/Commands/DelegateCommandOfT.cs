// Stand-in for Prism (not served here): DelegateCommand<T>, an ICommand over an Action<T>.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// An ICommand that runs an Action&lt;T&gt; with the command parameter. A null parameter is
    /// passed as default(T), so a value-type T does not throw.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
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
            return canExecute(ToT(parameter));
        }

        public void Execute(object parameter)
        {
            execute(ToT(parameter));
        }

        private static T ToT(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
