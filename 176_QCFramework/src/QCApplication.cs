/*
 * Embeds a page-navigation interface inside the existing host main form (`MainApp.App.MainForm`)
 * instead of opening a window of its own. A `run` overload builds a `QCMainUserControl` and wires
 * its Back, Home and start buttons. It puts the main page in the content panel, pushes it on the
 * page stack and subscribes to temperature notifications. It then calls `run(true)`, which hides
 * the host's controls, locks the host to a borderless 1280x800 window and adds the user control;
 * `exit` undoes those changes. `next`, `back` and `home` share the `_pages` stack, whose bottom is
 * the main page. Values set before `run` are cached in fields and copied into the labels once when
 * the control is built.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Utils;
using TANotificationCenter;

namespace QCFramework
{
    /// <summary>
    /// This object that contains the state of the entire application, 
    /// a reference to the main form, and other information required
    /// by this framework to run a QC application. All QC Pages share
    /// this one object.
    /// </summary>
    public class QCApplication : IQCApplication
    {
        /// <summary>
        /// Removes and disposes the embedded control, then queues a restore of the host window. It
        /// needs a prior `run`, since `_mainForm` is null until then.
        /// </summary>
        public void exit()
        {
            var mainForm = MainApp.App.MainForm;
            mainForm.Controls.Remove(_mainForm);
            _mainForm.Visible = false;
            _mainForm.Dispose();
            // This runs after the removal, so the disposed control is not among the controls shown
            // again.
            foreach (Control c in mainForm.Controls)
            {
                // `BeginInvoke` queues the change on the control's UI thread, so `exit` returns
                // before the controls reappear.
                c.BeginInvoke(new MethodInvoker(() =>
                {
                    c.Visible = true;
                }));
            }
            mainForm.BeginInvoke(new MethodInvoker(() =>
            {
                // Resetting both limits to 0,0 removes the size lock set by `run(bool)`, so
                // 1280x800 becomes only the starting size and the window is resizable again.
                mainForm.MaximumSize = new Size(0, 0);
                mainForm.MinimumSize = new Size(0, 0);
                mainForm.Size = new Size(1280, 800);
                mainForm.FormBorderStyle = FormBorderStyle.Sizable;
                // `Color.Empty` clears the transparency key, so Gold pixels are painted normally
                // again.
                mainForm.TransparencyKey = Color.Empty;
            }));
        }

        /// <summary>
        /// Hides every control currently on the host form and queues the window lock and the add of
        /// `_mainForm`. The add happens inside the queued delegate, after the loop has already
        /// collected the existing controls, so the embedded control is not hidden.
        /// </summary>
        public void run(bool b)
        {
            Form mainForm = MainApp.App.MainForm;
            foreach (Control c in mainForm.Controls)
            {
                c.BeginInvoke(new MethodInvoker(() =>
                {
                    c.Visible = false;
                }));
            }
            mainForm.BeginInvoke(new MethodInvoker(() => {
                // Equal minimum and maximum sizes pin the window at 1280x800.
                mainForm.MaximumSize = new Size(1280, 800);
                mainForm.MinimumSize = new Size(1280, 800);
                mainForm.Size = new Size(1280, 800);
                mainForm.FormBorderStyle = FormBorderStyle.None;
                mainForm.Controls.Add(_mainForm);
                // Areas painted in Gold become see-through in the host window.
                mainForm.TransparencyKey = Color.Gold;
                mainForm.Invalidate();
            }));
        }

        /// <summary>
        /// Returns the embedded user control, not the host form. It is null until `run`, and
        /// `QCPage.setLabel` marshals label updates through it.
        /// </summary>
        public Control MainForm { get { return _mainForm; } }
        QCMainUserControl _mainForm;

        /// <summary>
        /// The top of the stack is the page on display: `run` pushes the main page first, `next`
        /// pushes, and `back` pops.
        /// </summary>
        Stack<IQCPage> _pages = new Stack<IQCPage>();
        QCPage _mainPage;
        String _instrumentType;
        String _instrumentName;
        String _status;
        String _temperature;

        public QCApplication()
        {
        }

        public void alert(String message)
        {
            TAMessageBox.Show(message, "Alert", MessageBoxIcon.Asterisk, "");
        }

        /// <summary>
        /// Only stored; it reaches the label only if called before `run`, which copies it once.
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
        /// Updates the label directly when already on its UI thread and queues the update
        /// otherwise. Before `run` it only caches the value.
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
        /// Uses the same thread check as `setStatus` but writes the temperature label. It is called
        /// from the notification observer registered in `run`.
        /// </summary>
        public void setTemperature(String s)
        {
            if (_mainForm != null)
            {
                if (_mainForm._statusLabel.InvokeRequired)
                {
                    _mainForm._statusLabel.BeginInvoke(new MethodInvoker(() =>
                    {
                        _mainForm._temperatureLabel.Text = s;
                    }));
                }
                else
                {
                    _mainForm._temperatureLabel.Text = s;
                }
            }
            _temperature = s;
        }

        public void run(QCPage mainPage)
        {
            _mainPage = mainPage;
            _mainForm = new QCMainUserControl();
            _mainForm.Text = "Trios Python App";
            _mainForm._instrumentTypeLabel.Text = _instrumentType;
            _mainForm._instrumentNameLabel.Text = _instrumentName;
            _mainForm._statusLabel.Text = _status;
            // `start` is a virtual hook that does nothing here; subclasses fill it in.
            _mainForm._backButton.Click += (sender, args) =>
            {
                back();
            };
            _mainForm._homeButton.Click += (sender, args) =>
            {
                home();
            };
            _mainForm._slot_start.Click += (sender, args) =>
            {
                start();
            };
            // Pins the page to the top-left corner of the content panel.
            mainPage.Location = new Point(0, 0);
            _mainForm._contentPanel.Controls.Add(mainPage);
            _pages.Push(mainPage);
            // Back and Home start disabled because only the main page is on the stack.
            _mainForm._backButton.Enabled = false;
            _mainForm._homeButton.Enabled = false;
            // Each `II_CURRENTTEMPERATURE` notification passes its `current_temperature` info
            // entry to `setTemperature`.
            NotificationCenter.Manager.addObserver("II_CURRENTTEMPERATURE", notification =>
            {
                setTemperature(notification.info["current_temperature"]);
            });
            // Called last because it adds the now fully wired `_mainForm` to the host.
            this.run(true);
        }

        /// <summary>
        /// Same as `run(QCPage)`, but takes the page stored under `"mainPage"`; the `Dictionary`
        /// indexer throws `KeyNotFoundException` if that key is absent.
        /// </summary>
        public void run(QCPageFactory pageFactory)
        {
            _mainPage = pageFactory["mainPage"];
            _mainForm = new QCMainUserControl();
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
            _mainForm._slot_start.Click += (sender, args) =>
            {
                start();
            };
            _mainPage.Location = new Point(0, 0);
            _mainForm._contentPanel.Controls.Add(_mainPage);
            _pages.Push(_mainPage);
            _mainForm._backButton.Enabled = false;
            _mainForm._homeButton.Enabled = false;
            NotificationCenter.Manager.addObserver("II_CURRENTTEMPERATURE", notification =>
                {
                setTemperature(notification.info["current_temperature"]);
            });
            this.run(true);
        }

        /// <summary>
        /// The push and `aboutToShow` happen at once on the caller's thread, while enabling the
        /// buttons and swapping the shown page are queued on the UI thread.
        /// </summary>
        public void next(IQCPage page)
        {
            _pages.Push(page);
            page.aboutToShow();
            _mainForm.BeginInvoke(new MethodInvoker(() =>
            {
                _mainForm._backButton.Enabled = true;
                _mainForm._homeButton.Enabled = true;
                _mainForm._contentPanel.Controls.Clear();
                _mainForm._contentPanel.Controls.Add(page as Control);
            }));
            
        }

        /// <summary>
        /// Calls `back` until the main page is on top; the final `back` only disables the buttons.
        /// For example, stack [main, A, B]: the loop shows A, then the main page, then ends.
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
        /// On the main page this only disables Back and Home. Otherwise it clears the panel, pops
        /// the top page and shows the new top, disabling the buttons if that new top is the main
        /// page.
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
            // `aboutToClose` runs before `Pop`, while the closing page is still on top.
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

        public virtual void start()
        {
        }
    }
}
