// Stand-in for MaterialDesignThemes.Wpf (not served here): a host that shows one dialog over its content.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    public delegate void DialogOpenedEventHandler(object sender, EventArgs eventArgs);

    public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs);

    public class DialogClosingEventArgs : EventArgs
    {
        public DialogClosingEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// The parameter CloseDialogCommand was executed with.
        /// </summary>
        public object Parameter { get; }
    }

    /// <summary>
    /// The type of DialogHost.CloseDialogCommand. Executed with no target, it goes to the
    /// DialogHost that opened a dialog most recently instead of to the focused element, so code
    /// outside the dialog (or in a window without focus) can still close it.
    /// </summary>
    public sealed class CloseDialogRoutedCommand : RoutedCommand
    {
        internal CloseDialogRoutedCommand()
            : base("CloseDialog", typeof(DialogHost))
        {
        }

        public new void Execute(object parameter, IInputElement target)
        {
            if (target == null)
            {
                target = DialogHost.LastOpenedHost();
            }
            base.Execute(parameter, target);
        }
    }

    /// <summary>
    /// Shows its Content; DialogHost.Show puts a dialog over it in a dimmed layer until
    /// CloseDialogCommand runs from inside the dialog (or with no target).
    /// </summary>
    public class DialogHost : ContentControl
    {
        public static readonly CloseDialogRoutedCommand CloseDialogCommand = new CloseDialogRoutedCommand();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost));

        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));

        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();
        private static readonly ControlTemplate HostTemplate = CreateTemplate();

        private TaskCompletionSource<object> pending;
        private DialogClosingEventHandler closingHandler;
        private long openedOrder;
        private static long openCounter;

        public DialogHost()
        {
            Template = HostTemplate;
            CommandBindings.Add(new CommandBinding(CloseDialogCommand,
                (sender, e) => Close(e.Parameter),
                (sender, e) => e.CanExecute = IsOpen));
            Loaded += (sender, e) =>
            {
                if (!LoadedHosts.Contains(this))
                {
                    LoadedHosts.Add(this);
                }
            };
            Unloaded += (sender, e) => LoadedHosts.Remove(this);
        }

        /// <summary>
        /// The name Show looks the host up by.
        /// </summary>
        public object Identifier
        {
            get { return GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        /// <summary>
        /// True while a dialog is shown.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            private set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// What the open dialog shows, or null.
        /// </summary>
        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            private set { SetValue(DialogContentProperty, value); }
        }

        /// <summary>
        /// Shows content in the loaded DialogHost whose Identifier equals dialogIdentifier. The task
        /// completes, when the dialog closes, with the CloseDialogCommand parameter.
        /// </summary>
        public static Task<object> Show(object content, object dialogIdentifier)
        {
            return Show(content, dialogIdentifier, null, null);
        }

        /// <summary>
        /// As Show(content, dialogIdentifier); opened runs once the dialog is shown and closing runs
        /// just before it closes.
        /// </summary>
        public static Task<object> Show(object content, object dialogIdentifier,
            DialogOpenedEventHandler openedEventHandler, DialogClosingEventHandler closingEventHandler)
        {
            DialogHost host = LoadedHosts.FirstOrDefault(h => Equals(h.Identifier, dialogIdentifier));
            if (host == null)
            {
                throw new InvalidOperationException("No loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");
            }
            return host.Open(content, openedEventHandler, closingEventHandler);
        }

        internal static DialogHost LastOpenedHost()
        {
            return LoadedHosts.Where(h => h.IsOpen).OrderByDescending(h => h.openedOrder).FirstOrDefault();
        }

        private Task<object> Open(object content, DialogOpenedEventHandler opened, DialogClosingEventHandler closing)
        {
            if (IsOpen)
            {
                throw new InvalidOperationException("This DialogHost already shows a dialog.");
            }
            pending = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            closingHandler = closing;
            openedOrder = ++openCounter;
            DialogContent = content;
            IsOpen = true;
            opened?.Invoke(this, EventArgs.Empty);
            return pending.Task;
        }

        private void Close(object parameter)
        {
            if (!IsOpen)
            {
                return;
            }
            closingHandler?.Invoke(this, new DialogClosingEventArgs(parameter));
            closingHandler = null;
            IsOpen = false;
            DialogContent = null;
            TaskCompletionSource<object> done = pending;
            pending = null;
            done.SetResult(parameter);
        }

        /// <summary>
        /// A grid with the host's content and, above it, a dimmed layer with the dialog centred on a
        /// white card; the layer is visible only while IsOpen.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            root.AppendChild(content);

            var overlay = new FrameworkElementFactory(typeof(Grid));
            overlay.SetValue(Panel.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
            overlay.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(IsOpen))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter(),
            });
            root.AppendChild(overlay);

            var card = new FrameworkElementFactory(typeof(Border));
            card.SetValue(Border.BackgroundProperty, Brushes.White);
            card.SetValue(Border.CornerRadiusProperty, new CornerRadius(4));
            card.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            card.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            overlay.AppendChild(card);

            var dialog = new FrameworkElementFactory(typeof(ContentPresenter));
            dialog.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(DialogContentProperty));
            card.AppendChild(dialog);

            var template = new ControlTemplate(typeof(DialogHost)) { VisualTree = root };
            template.Seal();
            return template;
        }
    }
}
