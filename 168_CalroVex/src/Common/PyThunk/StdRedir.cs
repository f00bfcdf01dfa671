/*
 * Provides Python-style stdout and stderr objects that pass text to an ITextOutSinkHelper. It also
 * provides two sinks: one that forwards to the application's text-out helper, and one that lists
 * stdout text in a list box on a standalone form. Both redirect classes fall back to the
 * application sink when no sink is given.
 */
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Diagnostics.CodeAnalysis;

using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.Common.PyThunk
{
    /// <summary>
    /// stdin/out/err redir instances
    /// </summary>

    public class DebugOutForm : ITextOutSinkHelper
    {
        private DebugOutForm _dof = null;
        private System.Windows.Forms.ListBox _lb;
        private System.Windows.Forms.Form _form;

        /// <summary>
        /// Creates the form and its docked list box lazily, then returns the same form until it is
        /// closed.
        /// </summary>
        System.Windows.Forms.Form form()
        {
            if (_form == null)
            {
                _form = new System.Windows.Forms.Form();
                _lb = new System.Windows.Forms.ListBox();
                _lb.Dock = System.Windows.Forms.DockStyle.Fill;
                // Closing clears _form and _dof, so the next call to form() builds a new window;
                // _lb is left pointing at the old list box.
                _form.FormClosed += (sender, args) => { _form = null; _dof = null; };
                _form.Controls.Add(_lb);
            }

            return _form;
        }

        public DebugOutForm()
        {
            form();
        }
        /// <summary>
        /// Creates and caches a separate DebugOutForm in this object's _dof on first use.
        /// </summary>
        public ITextOutSinkHelper Instance
        {
            get {
                if (_dof == null)
                {
                    _dof = new DebugOutForm();
                }
                return _dof;
            }
        }
        /// <summary>
        /// Stderr text is discarded, so only stdout appears in this form.
        /// </summary>
        public void StdErrText(string s)
        {
        }

        /// <summary>
        /// Text is dropped until the list box has a window handle. BeginInvoke then adds it on the
        /// UI thread without waiting.
        /// </summary>
        public void StdOutText(string s)
        {
            if (!_lb.IsHandleCreated)
            {
                return;
            }
            _lb.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
             {
                 _lb.Items.Add(s);
             }
             ));

        }

        public void FlushStream()
        {
        }
    }

    /// <summary>
    /// Forwards all three calls unchanged to the application's text-out helper.
    /// </summary>
    public class DebugOut : ITextOutSinkHelper
    {
        ITextOutSinkHelper _helper;
        public DebugOut ()
        {
            // The helper is captured once here, so later calls use this instance even if the
            // factory returns a different one.
            _helper = (Utils.MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.TextOutHelper;
        }
        public void StdErrText(string s)
        {
            _helper.StdErrText(s);
        }

        public void StdOutText(string s)
        {
            _helper.StdOutText(s);
        }

        public void FlushStream()
        {
            _helper.FlushStream();
        }
    }

    /// <summary>
    /// Python-style stdout object: write passes ToString of the argument, writelines joins the
    /// items of a sequence; flush does nothing.
    /// </summary>
    public class StdOutRedir
    {
        public StdOutRedir(ITextOutSinkHelper textOutSinkHelper = null)
        {
            textOutHelper = textOutSinkHelper;
            if (textOutHelper == null)
            {
                textOutHelper = new DebugOut();
            }
        }

        public void write(object obj)
        {
            textOutHelper.StdOutText(obj.ToString());
        }

        /// <summary>
        /// Strings are written as one value rather than as a sequence of characters. Any other
        /// sequence has its items joined with no separator and sent in a single call, so a list of
        /// "a\n" and "b\n" becomes "a\nb\n".
        /// </summary>
        public void writelines(object obj)
        {
            var t = obj.GetType();
            var seq = obj as System.Collections.IEnumerable;
            // Same string-versus-sequence rule as StdOutRedir.writelines, but the text goes to the
            // stderr sink.
            if (seq != null && !(obj is string))
            {
                var sb = new System.Text.StringBuilder();
                foreach (var line in seq)
                {
                    sb.Append(line);
                }
                textOutHelper.StdOutText(sb.ToString());
                return;
            }
            textOutHelper.StdOutText(obj.ToString());
        }

        public void flush()
        {
        }

        private ITextOutSinkHelper textOutHelper { get; set; }
    }

    public class StdErrRedir
    {
        public StdErrRedir(ITextOutSinkHelper textOutSinkHelper = null)
        {
            textOutHelper = textOutSinkHelper;
            if (textOutHelper == null)
            {
                textOutHelper = new DebugOut();
            }
        }

        public void write(object obj)
        {
            textOutHelper.StdErrText(obj.ToString());
        }

        public void writelines(object obj)
        {
            var t = obj.GetType();
            var seq = obj as System.Collections.IEnumerable;
            if (seq != null && !(obj is string))
            {
                var sb = new System.Text.StringBuilder();
                foreach (var line in seq)
                {
                    sb.Append(line);
                }
                textOutHelper.StdErrText(sb.ToString());
                return;
            }
            textOutHelper.StdErrText(obj.ToString());
        }

        /// <summary>
        /// Unlike StdOutRedir.flush, this passes the flush on to the sink.
        /// </summary>
        public void flush()
        {
           textOutHelper.FlushStream();
        }

        private ITextOutSinkHelper textOutHelper { get; set; }
    }

}
