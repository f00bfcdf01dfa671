/*
 * Base page: a grid panel that a QC application navigates between. Subclasses build content with
 * the add helpers, which place controls in grid cells. Inputs, labels and user controls are stored
 * by caller-chosen name so they can be read or updated later. Buttons either run an action or call
 * `application.next(page)`. The application calls the `aboutToShow` and `aboutToClose` hooks when
 * pushing and popping the page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using CalroVex.Utils;

namespace QCFramework
{
    public class QCPage : TableLayoutPanel, IQCPage
    {
        /// <summary>
        /// Set by the constructor and used for navigation and for marshalling label updates.
        /// </summary>
        IQCApplication _application;
        /// <summary>
        /// `next` calls `aboutToShow` before the page is displayed, and `back` calls `aboutToClose`
        /// before the page is popped; both are empty by default.
        /// </summary>
        public virtual void aboutToShow() { }
        public virtual void aboutToClose() { }
        public IQCApplication application
        {
            get { return _application; }
        }

        /// <summary>
        /// Keys are names chosen by the caller: `Add` throws `ArgumentException` on a duplicate,
        /// and lookups throw `KeyNotFoundException` for an unknown name. `_inputs` holds both
        /// `addInput` and directory-browser text boxes.
        /// </summary>
        Dictionary<String, TextBox> _inputs = new Dictionary<string,TextBox>();
        Dictionary<String, Label> _labels = new Dictionary<string, Label>();
        Dictionary<String, UserControl> _userControls = new Dictionary<string, UserControl>();

        public QCPage(IQCApplication application)
        {
            _application = application;
            this.Location = new Point(0, 0);
            // The grid has 4 columns and 4 rows, but only the first two of each get explicit
            // default styles.
            this.ColumnCount = 4;
            this.ColumnStyles.Add(new ColumnStyle());
            this.ColumnStyles.Add(new ColumnStyle());
            this.RowCount = 4;
            this.RowStyles.Add(new RowStyle());
            this.RowStyles.Add(new RowStyle());
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// With the -1 defaults, `TableLayoutPanel` puts the control in the next free cell. Note
        /// the argument order: column, then row. This overload has no thread check, so call it on
        /// the UI thread.
        /// </summary>
        public void addMenuButton(QCMenuControl menuControl, Action<Object, EventArgs> action, int row = -1, int col = -1)
        {
            // Subscribing the `Invoke` method group fails immediately if `action` is null.
            menuControl.Button.Click += action.Invoke;
            this.Controls.Add(menuControl, col, row);
        }

        /// <summary>
        /// Adds a menu button that navigates to `page` when clicked, queuing the add when called
        /// off the UI thread.
        /// </summary>
        public void addMenuButton(QCMenuControl menuControl, IQCPage page, int row = -1, int col = -1)
        {
            menuControl.Button.Click += (sender, args) =>
            {
                application.next(page);
            };
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Controls.Add(menuControl, col, row);
                }));
            }
            else
            {
                this.Controls.Add(menuControl, col, row);
            }
        }

        /// <summary>
        /// Adds a flat, borderless, transparent `QCImageButton`.
        /// </summary>
        public void addImageButton(String text, Action<Object, EventArgs> action, int row = -1, int col = -1)
        {
            Button button = new QCImageButton();
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowOnly;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Text = text;
            // `SetStyle` is called on the page itself, so these styles change the page, not the
            // button.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            button.BackColor = Color.Transparent;
            button.Click += action.Invoke;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Controls.Add(button, col, row);
                }));}
            else
            {
                this.Controls.Add(button, col, row);
            }
        }

        /// <summary>
        /// Registers the browser's text box under `name`, so `getInput(name)` reads its text.
        /// </summary>
        public void addDirectoryBrowser(String name, String text, 
            int row = -1, int col = -1)
        {
            UserBrowse browser = new UserBrowse(name, this);
            browser._label.Text = text;
            _inputs.Add(name, browser._textBox);
            this.Controls.Add(browser, col, row);
        }

        /// <summary>
        /// The list can be retrieved later with `getControl(name)`.
        /// </summary>
        public void addUserList(string name, IList<Double> initialList,
            int row = -1, int col = -1)
        {
            UserList list = new UserList(name, this, initialList);
            _userControls.Add(name, list);
            this.Controls.Add(list, col, row);
        }

        /// <summary>
        /// Returns the button so the caller can attach handlers. When called off the UI thread, the
        /// button is returned before it has been added.
        /// </summary>
        public Button addButton(String text,
            int row = -1, int col = -1)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowOnly;
            button.Text = text;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Controls.Add(button, col, row);
                }));
            }
            else
            {
                this.Controls.Add(button, col, row);
            }
            return button;
        }

        // AddButton with specific event
        public void addButton(String text, Action<Object, EventArgs> action,
            int row = -1, int col = -1)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowOnly;
            button.Text = text;
            button.Click += action.Invoke;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Controls.Add(button, col, row);
                }));
            }
            else
            {
                this.Controls.Add(button, col, row);
            }
        }

        /// <summary>
        /// The `as` cast yields null when `action` is not an `Action&lt;Object, EventArgs&gt;`, and
        /// taking `Invoke` on it then throws `NullReferenceException`.
        /// </summary>
        public void addButton(String text, object action,
            int row = -1, int col = -1)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowOnly;
            button.Text = text;
            button.Click += (action as Action<Object, EventArgs>).Invoke;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Controls.Add(button, col, row);
                }));
            }
            else
            {
                this.Controls.Add(button, col, row);
            }
        }

        public void addButton(String text, QCPage page,
            int row = -1, int col = -1)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowOnly;
            button.Text = text;
            button.Click += (sender, args) =>
            {
                application.next(page);
            };
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.Controls.Add(button, col, row);
                }));
            }
            else
            {
                this.Controls.Add(button, col, row);
            }
        }


        /// <summary>
        /// The label goes in column `col` and the text box in `col + 1` of the same row. For
        /// example, col 1, row 2 puts the label at (1,2) and the box at (2,2).
        /// </summary>
        public void addInput(String name, String text, String defaultText,
            int row = -1, int col = -1)
        {
            Label label = new Label();
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = text;
            TextBox input = new TextBox();
            input.Text = defaultText;
            this.Controls.Add(label, col, row);
            this.Controls.Add(input, col + 1, row);
            _inputs.Add(name, input);
        }

        public String getInput(String name)
        {
            return _inputs[name].Text;
        }

        /// <summary>
        /// Returns the text just assigned, the value of the assignment expression.
        /// </summary>
        public String setInput(String name, String text)
        {
            return _inputs[name].Text = text;
        }

        public UserControl getControl(String name)
        {
            return _userControls[name];
        }

        /// <summary>
        /// The font is set after the label is added. On a duplicate name, `_labels.Add` throws
        /// after the label is already in the grid.
        /// </summary>
        public Label addLabel(String name, String text = null,
            int row = -1, int col = -1)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = text;
            this.Controls.Add(label, col, row);
            _labels.Add(name, label);
            label.Font = new Font("Arial", 14);
            return label;
        }

        /// <summary>
        /// Callable from any thread: it queues the update through the application's `MainForm`
        /// control and skips it if that control is disposed. The text is set only once the label
        /// has a handle. It needs `run` to have been called, and an unknown name throws inside the
        /// queued delegate.
        /// </summary>
        public void setLabel(String name, String text)
        {
            if (!_application.MainForm.IsDisposed)
            {
                _application.MainForm.BeginInvoke(new MethodInvoker(() =>
                {
                    if (_labels[name].IsHandleCreated)
                    {
                        _labels[name].Text = text;
                    }
                }));
            }
        }
    }
}
