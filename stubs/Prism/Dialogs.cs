// Stands in for Prism (Prism.Wpf, namespace Prism.Services.Dialogs), which no package registry
// serves: the dialog service shows the view registered under a dialog name in a window, hands
// its view model the parameters, and hands the result to the caller's callback once it closes.
// Written from the calls the parts make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Prism.Ioc;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }

    public interface IDialogParameters
    {
        int Count { get; }

        IEnumerable<string> Keys { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        IEnumerable<T> GetValues<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>
    /// Named values handed to a dialog. Made from a query string ("title=Some%20text&amp;b=2") or
    /// filled with Add; a key may be given more than once.
    /// </summary>
    public class DialogParameters : IDialogParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public DialogParameters()
        {
        }

        public DialogParameters(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }
            string text = query.StartsWith("?", StringComparison.Ordinal) ? query.Substring(1) : query;
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int equals = pair.IndexOf('=');
                string key = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                Add(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
            }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        public IEnumerable<string> Keys
        {
            get { return _entries.Select(e => e.Key).Distinct(); }
        }

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return _entries.Any(e => e.Key == key);
        }

        /// <summary>The first value given under the key, as a <typeparamref name="T"/>; the default when there is none.</summary>
        public T GetValue<T>(string key)
        {
            T value;
            return TryGetValue(key, out value) ? value : default(T);
        }

        public IEnumerable<T> GetValues<T>(string key)
        {
            return _entries.Where(e => e.Key == key).Select(e => Convert<T>(e.Value)).ToList();
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (KeyValuePair<string, object> entry in _entries)
            {
                if (entry.Key == key)
                {
                    value = Convert<T>(entry.Value);
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T typed)
            {
                return typed;
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)Enum.Parse(target, value.ToString());
            }
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            if (value is string text && converter.CanConvertFrom(typeof(string)))
            {
                return (T)converter.ConvertFromInvariantString(text);
            }
            return (T)System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }

        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult()
            : this(ButtonResult.None)
        {
        }

        public DialogResult(ButtonResult result)
            : this(result, new DialogParameters())
        {
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters ?? new DialogParameters();
        }

        public IDialogParameters Parameters { get; }

        public ButtonResult Result { get; }
    }

    /// <summary>What a dialog's view model does for the dialog service.</summary>
    public interface IDialogAware
    {
        string Title { get; }

        event Action<IDialogResult> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    /// <summary>The window a dialog is shown in.</summary>
    public interface IDialogWindow
    {
        object Content { get; set; }

        object DataContext { get; set; }

        Window Owner { get; set; }

        IDialogResult Result { get; set; }

        event CancelEventHandler Closing;

        event EventHandler Closed;

        void Show();

        bool? ShowDialog();

        void Close();
    }

    /// <summary>A window sized to its content and centred on its owner.</summary>
    public class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }

        public IDialogResult Result { get; set; }
    }

    public interface IDialogService
    {
        void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback);

        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    /// <summary>
    /// Shows the view registered under the dialog's name (see RegisterDialog) in a dialog window.
    /// The view's data context, or else the view itself, must be IDialogAware: it is handed the
    /// parameters, gives the window its title, closes the window through RequestClose (when
    /// CanCloseDialog allows) and is told when it has closed; then the callback gets the result.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IContainerExtension _container;

        public DialogService(IContainerExtension containerExtension)
        {
            _container = containerExtension ?? throw new ArgumentNullException(nameof(containerExtension));
        }

        public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            ShowDialogWindow(name, parameters, callback, false);
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            ShowDialogWindow(name, parameters, callback, true);
        }

        private void ShowDialogWindow(string name, IDialogParameters parameters, Action<IDialogResult> callback, bool modal)
        {
            if (!_container.IsRegistered(typeof(object), name))
            {
                throw new InvalidOperationException("No dialog view is registered under the name " + name + ".");
            }
            // Where the resolved view is not a FrameworkElement, or its view model is not
            // IDialogAware, Prism throws NullReferenceException; this stub throws
            // InvalidOperationException.
            if (!(_container.Resolve(typeof(object), name) is FrameworkElement view))
            {
                throw new InvalidOperationException("The dialog view registered as " + name + " is not a FrameworkElement.");
            }
            // Prism first auto-wires a view model to the view by its naming convention, then takes
            // only the view's data context as the IDialogAware. This stub wires nothing, so the
            // data context must already be set. It also accepts a view that itself implements
            // IDialogAware.
            IDialogAware viewModel = view.DataContext as IDialogAware ?? view as IDialogAware;
            if (viewModel == null)
            {
                throw new InvalidOperationException("The dialog " + name + " has no IDialogAware view model.");
            }

            IDialogWindow window = _container.IsRegistered(typeof(IDialogWindow))
                ? (IDialogWindow)_container.Resolve(typeof(IDialogWindow))
                : new DialogWindow();

            viewModel.OnDialogOpened(parameters ?? new DialogParameters());

            Action<IDialogResult> requestClose = result =>
            {
                window.Result = result;
                window.Close();
            };
            CancelEventHandler closing = (sender, e) =>
            {
                if (!viewModel.CanCloseDialog())
                {
                    e.Cancel = true;
                }
            };
            EventHandler closed = null;
            closed = (sender, e) =>
            {
                window.Closing -= closing;
                window.Closed -= closed;
                viewModel.RequestClose -= requestClose;
                viewModel.OnDialogClosed();
                callback?.Invoke(window.Result ?? new DialogResult());
                window.DataContext = null;
                window.Content = null;
            };
            viewModel.RequestClose += requestClose;
            window.Closing += closing;
            window.Closed += closed;

            window.Content = view;
            window.DataContext = viewModel;
            if (window is Window shown)
            {
                shown.Title = viewModel.Title;
            }
            Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
            if (owner != null && !ReferenceEquals(owner, window) && owner.IsLoaded)
            {
                window.Owner = owner;
            }

            if (modal)
            {
                window.ShowDialog();
            }
            else
            {
                window.Show();
            }
        }
    }
}
