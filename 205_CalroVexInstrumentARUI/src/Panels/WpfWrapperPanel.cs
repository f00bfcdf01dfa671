using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Windows.Controls;
using System.Windows.Forms;
using System;
using SystemIcons = System.Drawing.SystemIcons;

namespace CalroVex.InstrumentARUI.Panels
{
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    /// <summary>
    /// Windows Forms panel that hosts a WPF form inside an ElementHost with a ScrollViewer and
    /// binds the form's controls to instrument scalars. Subclasses supply the form, its name and
    /// the scalar object.
    /// </summary>
    public class WpfWrapperPanel : ArPanelBase
    {
        #region Construction

        /// <summary>
        /// Need a default constructor for design mode
        /// </summary>
        public WpfWrapperPanel()
        {
        }


        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        /// <param name="key">Key to use for this panel</param>
        /// <param name="instrument">Instrument to use for connection to hardware</param>
        public WpfWrapperPanel(string key, IInstrumentAr instrument)
            : base(key, instrument)
        {
            // Only the keyed constructor builds the component and its Load and Paint handlers; the
            // parameterless one exists for the designer and leaves the panel without them.
            InitializeComponent();
            DockPref = DockOperationType.DockInside;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The user control to use for drawing the output
        /// </summary>
        protected virtual System.Windows.Controls.UserControl WrappedForm
        {
            // Returning null here makes LoadSettings report a null WrappedForm, so subclasses are
            // expected to override it.
            get { return null; }
        }

        /// <summary>
        /// Gets the name of the form/panel (e.g. ForceMeasurementPanel.xaml)
        /// Useful for showing errors on form load.
        /// </summary>
        protected virtual string FormName => string.Empty;

        /// <summary>
        /// The scalar object to connect to this control
        /// </summary>
        protected virtual IHasScalars ScalarObject
        {
            // The base value is null, and InitializeForm reads ScalarPool from it without a check,
            // so a subclass that shows a form must override this.
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Takes the panel out of the wrapped form, connects it to the scalar object and shows it in the scroll viewer.
        /// </summary>
        public void LoadSettings()
        {
            // The form's root must be a WPF Panel; any other content turns into null through the
            // "as" cast and is passed on unchecked.
            System.Windows.Controls.UserControl xamlControl = WrappedForm;
            CheckParameter.ForNull(xamlControl, nameof(WrappedForm));

            if (xamlControl != null)
            {
                System.Windows.Controls.Panel panel = xamlControl.Content as System.Windows.Controls.Panel;

                // Do the member setup
                xamlControl.Content = null;

                // The content is detached from the UserControl first because a WPF element can
                // have only one logical parent; the ScrollViewer could not take it otherwise.
                InitializeForm(panel, ScalarObject, null);

                // Set the scrollviewer to use the form as its content
                _scrollViewer.Content = panel;
            }

            Trace.WriteLine("WPFWrapperPanel: loadSettings");
        }

        #region Event Handler

        private void WpfWrapperPanelLoad(object sender, System.EventArgs e)
        {
            // The host and ScrollViewer must exist before LoadSettings assigns the ScrollViewer's
            // content.
            AssureXamlControl(this);
            // Let panel draw some sort of UI
            LoadSettings();
        }

        private void WpfWrapperPanelPaint(object sender, PaintEventArgs e)
        {
            // Paint repeats the check so the host is put back if it was moved to another control
            // or removed since Load.
            AssureXamlControl(this);
        }

        #endregion

        #region Overridden

        protected override void DisposeMain(bool disposing)
        {
            base.DisposeMain(disposing);

            // In design mode no shared XAML support or host exists, so cleanup is skipped.
            if (disposing && !DesignMode)
            {
                IXAMLSupportApp xaml = ApplicationHelper.XamlSupport;
                LifetimeProvidingElementHost host = (LifetimeProvidingElementHost)xaml.XAMLControlIfContains(this);
                if (host != null)
                {
                    if (Controls.Contains(host))
                    {
                        // The host is released only when it still shows this panel's ScrollViewer,
                        // which avoids clearing a child set by another owner.
                        if (host.Child == _scrollViewer)
                        {
                            host.Child = null;
                        }

                        Controls.Remove(host);
                    }

                    // Hands the host back to the shared XAML support after this panel has removed
                    // it.
                    xaml.XAMLControlAvailable(this);
                }

                if (_helper != null)
                {
                    _helper.Dispose();
                    _helper = null;
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Connects the specified form to the scalars and limits it edits
        /// </summary>
        /// <param name="form">The panel holding the form's controls</param>
        /// <param name="scalarObject">Specifies the Vars to be used for initializing the control</param>
        /// <param name="additionalLimits">Limits used in addition to the instrument's limits</param>
        private void InitializeForm(System.Windows.Controls.Panel form, IHasScalars scalarObject, ILimitsPool additionalLimits)
        {
            // Extra limits go in before the instrument limits, so their order in the list is
            // caller-specific first, instrument second.
            List<ILimitsPool> limitsPools = new List<ILimitsPool>();

            if (additionalLimits != null)
            {
                limitsPools.Add(additionalLimits);
            }

            limitsPools.Add(ArInstrumentHelper.GetInstrumentDataSupport(Instrument).Limits);

            IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;

            _helper = new WPFScalarFormControlHelper(scalarObject.ScalarPool, variablesHandler,
                variablesHandler.VariablePreferences, limitsPools, scalarObject as IScalarsEditable, 1, this)
            {
                IsEnabled = true,
                Form = form
            };

            // The helper is stored in the form's Tag so code holding only the WPF panel can reach
            // its bindings.
            form.Tag = _helper;

            // Load the form
            string result = _helper.InitializeForm(form, false);

            // Look for errors
            if (result.Length > 0)
            {
                // A non-empty result string means the layout failed to parse; the form stays shown
                // and the error is reported rather than thrown.
                Trace.WriteLine("FormParseFailed " + FormName + " : " + result);
                ShowErrorThreadSafe(
                    Properties.Resources.FormLoadFailed,
                    $"{FormName} : {result}");
            }
        }

        /// <summary>
        /// May be called from any thread. Off the UI thread the call is re-queued asynchronously to
        /// itself, so the caller does not wait for the message box.
        /// </summary>
        protected void ShowErrorThreadSafe(string title, string message)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new ShowErrorDelegate(ShowErrorThreadSafe), title, message);
            }
            else
            {
                TAMessageBox.Show(MainApp.App.MainForm, title, message, MessageBoxIcon.Error);
                // Besides the modal box, the error is also sent as a notification with code 37002,
                // title and message joined by a newline.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 37002, title + "\n" + message, null, false);
            }
        }

        /// <summary>
        /// Ensures the XamlControl is set up and connects it to the Windows Form Control, if not yet done.
        /// Stores the XAML control, if necessary already there, in the control's custom data 
        /// </summary>
        /// <param name="control"></param>
        protected void AssureXamlControl(System.Windows.Forms.Control control)
        {
            IXAMLSupportApp xaml = ApplicationHelper.XamlSupport;

            // One host per control is kept in the shared XAML support and reused across calls; a
            // new one is created only when none is stored.
            LifetimeProvidingElementHost host = (LifetimeProvidingElementHost)xaml.GetXAMLControl(control);
            if (host == null)
            {
                host = new LifetimeProvidingElementHost();
                xaml.SetXAMLControl(control, host);
                host.Dock = DockStyle.Fill;
            }

            if (!control.Controls.Contains(host))
            {
                // A host can belong to only one parent, so it is taken from its old parent before
                // being added here.
                if (host.Parent != null)
                {
                    host.Parent.Controls.Remove(host);
                }

                control.Controls.Add(host);

                // Set the child to be the XAML control
                SetXamlControlChild(host);
            }
        }

        /// <summary>
        /// Sets the scroll viewer as the child of the given host
        /// </summary>
        /// <param name="xamlControl"></param>
        protected virtual void SetXamlControlChild(LifetimeProvidingElementHost xamlControl)
        {
            // Make sure the ScrollViewer is already initialized 
            // (We need it to connect the ScalarPool right away, which happens before it needs the Form)
            if (_scrollViewer == null)
            {
                // Created lazily so the ScrollViewer exists when the host gets its child, even
                // before LoadSettings sets the form as its content.
                _scrollViewer = new ScrollViewer();
            }

            xamlControl.Child = _scrollViewer;
        }

        #endregion

        #region Member Variables

        private ScrollViewer _scrollViewer;
        private WPFScalarFormControlHelper _helper;
        private System.ComponentModel.IContainer components = null;
        private delegate void ShowErrorDelegate(string title, string message);

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // WpfWrapperPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "WpfWrapperPanel";
            Load += WpfWrapperPanelLoad;
            Paint += WpfWrapperPanelPaint;
            ResumeLayout(false);
        }

        #endregion
    }
}
