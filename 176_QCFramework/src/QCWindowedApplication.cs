/*
 * Runs the pages in their own `QCBasicMainForm` window. A `run` overload builds the form, wires
 * Back and Home, shows the main page, pushes it on the page stack, and then blocks in
 * `Application.Run` until the window closes; `exit` closes it. Navigation follows the same stack
 * rules as the embedded application, but `next` and `back` act at once on the caller's thread.
 * Instrument and status values set before `run` are copied into the labels once.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CalroVex.Utils;

namespace QCFramework
{
    /// <summary>
    /// This object that contains the state of the entire application, 
    /// a reference to the main form, and other information required
    /// by this framework to run a QC application. All QC Pages share
    /// this one object. This class is for running a QC application 
    /// in a window by itself.
    /// </summary>
    public class QCWindowedApplication : IQCApplication
    {
        /// <summary>
        /// Closing the form ends the message loop started by `run`; `_mainForm` is null before
        /// `run`.
        /// </summary>
        public void exit()
        {
            _mainForm.Close();
        }

        /// <summary>
        /// Shows a message box, then queues hiding each control of the host main form; it does not
        /// create a window.
        /// </summary>
        public void run()
        {
            TAMessageBox.Show("testing123", "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
            foreach (Control c in MainApp.App.MainForm.Controls)
            {
                c.BeginInvoke(new MethodInvoker(() =>
                {
                    c.Visible = false;
                }));
            }
        }

        /// <summary>
        /// This is the window itself, null until `run`.
        /// </summary>
        public Control MainForm { get { return _mainForm; } }
        QCBasicMainForm _mainForm;

        Stack<IQCPage> _pages = new Stack<IQCPage>();
        QCPage _mainPage;
        String _instrumentType;
        String _instrumentName;
        String _status;

        public QCWindowedApplication()
        {
        }

        public void alert(String message)
        {
            TAMessageBox.Show(message, "Alert", MessageBoxIcon.Asterisk, "");
        }

        /// <summary>
        /// Only stored; it takes effect only if called before `run`.
        /// </summary>
        public void setInstrumentType(String instrumentType)
        {
            _instrumentType = instrumentType;
        }

        public void setInstrumentName(String s)
        {
            _instrumentName = s;
        }

        /// <summary>
        /// Writes the label directly on its UI thread and queues the write otherwise; before `run`
        /// it only caches the value.
        /// </summary>
        public void setStatus(String s)
        {
            if (_mainForm != null)
            {
                if (_mainForm._statusLabel.InvokeRequired)
                {
                    _mainForm._statusLabel.BeginInvoke(new MethodInvoker(() =>
                    {
                        _mainForm._statusLabel.Text = s;
                    }));
                }
                else
                {
                    _mainForm._statusLabel.Text = s;
                }
            }
            _status = s;
        }

        /// <summary>
        /// There is no start button or temperature observer here. `Application.Run` blocks, so the
        /// caller continues only after the window closes.
        /// </summary>
        public void run(QCPage mainPage)
        {
            _mainPage = mainPage;
            _mainForm = new QCBasicMainForm();
            _mainForm.Text = "Trios Python App";
            _mainForm._instrumentTypeLabel.Text = _instrumentType;
            _mainForm._instrumentNameLabel.Text = _instrumentName;
            _mainForm._statusLabel.Text = _status;
            _mainForm._backButton.Click += (sender, args) =>
            {
                back();
            };
            _mainForm._homeButton.Click += (sender, args) =>
            {
                home();
            };

            // Pins the page to the content panel's top-left corner.
            mainPage.Location = new System.Drawing.Point(0, 0);
            _mainForm._contentPanel.Controls.Add(mainPage);
            _pages.Push(mainPage);
            _mainForm._backButton.Enabled = false;
            _mainForm._homeButton.Enabled = false;
            Application.Run(_mainForm);
        }

        /// <summary>
        /// Same as `run(QCPage)`, but throws `KeyNotFoundException` if the factory has no
        /// `"mainPage"` entry.
        /// </summary>
        public void run(QCPageFactory pageFactory)
        {
            _mainPage = pageFactory["mainPage"];
            _mainForm = new QCBasicMainForm();
            _mainForm.Text = "Trios Python App";
            _mainForm._instrumentTypeLabel.Text = _instrumentType;
            _mainForm._instrumentNameLabel.Text = _instrumentName;
            _mainForm._statusLabel.Text = _status;
            _mainForm._backButton.Click += (sender, args) =>
            {
                back();
            };
            _mainForm._homeButton.Click += (sender, args) =>
            {
                home();
            };
            _mainPage.Location = new System.Drawing.Point(0, 0);
            _mainForm._contentPanel.Controls.Add(_mainPage);
            _pages.Push(_mainPage);
            _mainForm._backButton.Enabled = false;
            _mainForm._homeButton.Enabled = false;
            Application.Run(_mainForm);
        }

        /// <summary>
        /// Clears the panel, pushes the page, enables Back and Home, calls `aboutToShow`, then adds
        /// the page. All of this runs on the caller's thread, so it belongs on the UI thread.
        /// </summary>
        public void next(IQCPage page)
        {
            _mainForm._contentPanel.Controls.Clear();
            _pages.Push(page);
            _mainForm._backButton.Enabled = true;
            _mainForm._homeButton.Enabled = true;
            page.aboutToShow();
            _mainForm._contentPanel.Controls.Add(page as Control);
        }

        /// <summary>
        /// For example, with stack [main, A], the loop's `back` shows the main page, and the final
        /// `back` only disables the buttons.
        /// </summary>
        public void home()
        {
            while (_pages.Peek() != _mainPage)
            {
                back();
            }

            back();
        }

        /// <summary>
        /// On the main page this only disables the buttons. Otherwise it calls `aboutToClose` on
        /// the top page, pops it and shows the new top.
        /// </summary>
        public void back()
        {
            if (_pages.Peek() == _mainPage)
            {
                _mainForm._backButton.Enabled = false;
                _mainForm._homeButton.Enabled = false;
                return;
            }
            _mainForm._contentPanel.Controls.Clear();
            _pages.Peek().aboutToClose();
            _pages.Pop();
            if (_pages.Peek() == _mainPage)
            {
                _mainForm._backButton.Enabled = false;
                _mainForm._homeButton.Enabled = false;
                _mainForm._contentPanel.Controls.Add(_mainPage);
                return;
            }
            _mainForm._contentPanel.Controls.Add(_pages.Peek() as Control);
        }
    }
}
