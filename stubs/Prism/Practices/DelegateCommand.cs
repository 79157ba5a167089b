// Stand-in for Prism (not served here): the older Microsoft.Practices.Prism.Commands.DelegateCommand<T>.
using System;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// The older namespace's DelegateCommand&lt;T&gt;; it behaves as Prism.Commands.DelegateCommand&lt;T&gt;.
    /// </summary>
    public class DelegateCommand<T> : global::Prism.Commands.DelegateCommand<T>
    {
        public DelegateCommand(Action<T> executeMethod)
            : base(executeMethod)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
