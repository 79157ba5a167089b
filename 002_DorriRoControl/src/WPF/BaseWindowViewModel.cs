/*
 * A view model for windows that holds a title and a nullable dialog result, both with change
 * notification. Its close command sets DialogResult to true, which raises the "DialogResult"
 * notification so bound views can react.
 */
using Prism.Commands;
using Prism.Events;
using DorriRo.Core.ViewModels;
using System.Windows.Input;
namespace DorriRo.Control.WPF
{
    /// <summary>
    /// BaseWindowViewModel
    /// </summary>
    public class BaseWindowViewModel : ViewModelBase
    {
        private string title;

        private bool? dialogResult;

        public bool? DialogResult 
        {
            get { return dialogResult; }
            set {
                dialogResult = value;
                // The notification is raised on every assignment, even when the value does not
                // change.
                this.RaisePropertyChanged("DialogResult");
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                // Each read of CloseCommand builds a new command. It is given no can-execute
                // check, so it is always enabled.
                return new DelegateCommand(() =>
                {
                    DialogResult = true;
                });
            }
        }

        /// <summary>
        /// 窗体标题
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                SetProperty(ref title, value, nameof(Title));
            }
        }

        public BaseWindowViewModel()
        {
            // This is the default title until a caller sets Title.
            title = "Fabrikam窗口";
        }

        /// <summary>
        /// Chaining to the parameterless constructor means this overload also gets the default
        /// title before the aggregator is stored.
        /// </summary>
        public BaseWindowViewModel(IEventAggregator eventAggregator) : this()
        {
            this.EventAggregator = eventAggregator;
        }
    }
}
