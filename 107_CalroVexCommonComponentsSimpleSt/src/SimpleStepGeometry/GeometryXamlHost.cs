using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;
using WForms = System.Windows.Forms;
using Panel = System.Windows.Controls.Panel;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
    /// <summary>
    /// Summary description for GeometryXamlHost.
    /// </summary>
    public partial class GeometryXamlHost : WForms.UserControl, ISimpleStepConsumer
    {
        /// <summary>
        /// Comes from the app's instrument when the control is built; stays null if the app has no
        /// instrument or it does not implement IXAMLFormLoader, and then loading a form throws.
        /// </summary>
        private readonly IXAMLFormLoader formLoader;
        private IRheologyGeometry geometry;
        private ScalarPool geomScalars;

        /// <summary>
        /// FormHelper for data dialog
        /// </summary>
        public WPFScalarFormControlHelper FormHelper => formHelper;

        /// <summary>
        /// Replaced on every form load, so HasControlsInError and FormHelper always reflect the
        /// most recently loaded dialog.
        /// </summary>
        private WPFScalarFormControlHelper formHelper;
        private readonly StackPanel contentXamlPanel;
        private WForms.Control parentFormControl;
        private Panel dlgPanel;
        readonly private WpfTextAligner _wpfTextAligner;
        const string languageString = "English";

        public GeometryXamlHost()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Host is the container XAML element where we will load the XAML dialog.
            // It has a scrollViwer to enable scroll bars in the case of an oversized dialog.
            LifetimeProvidingElementHost host = new LifetimeProvidingElementHost() { Dock = WForms.DockStyle.Fill };
            xamlHostPanel.Controls.Add(host);
            ScrollViewer scrollViewer = new ScrollViewer();
            // Hidden still lets the content scroll with the wheel or keyboard; it only removes the
            // bar, so an oversized dialog keeps its layout width.
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            contentXamlPanel = new StackPanel();
            scrollViewer.Content = contentXamlPanel;
            host.Child = scrollViewer;
            _wpfTextAligner = new WpfTextAligner();
            formLoader = GetFormLoader();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The panel's handlers are only detached when designer components exist, because the
            // unhook sits inside this check.
            if (disposing && components != null)
            {
                DisconnectPanel();
                components.Dispose();
            }

            // Runs on both the dispose and finalizer paths, outside the components check.
            FormHelper?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Load the XAML dialog and pass the values and scalars to be set.
        /// </summary>
        /// <param name="geom"></param>
        /// <param name="parent"></param>
        public void SetGeometryAndParent(IGeometry geom, WForms.Control parent)
        {
            // The cast yields null for a geometry that is not IRheologyGeometry or IHasScalars,
            // and the next line then throws; callers must pass a geometry implementing both.
            geometry = geom as IRheologyGeometry;
            parentFormControl = parent;
            geomScalars = (geometry as IHasScalars).ScalarPool;
            // Every geometry loads the same layout file, whatever its type.
            loadGeomForm("DMAClampGeometry");
        }

        /// <inheritdoc cref="CScalarFormControlHelper.ControlsInError.HasControlsInError"/>
        public bool HasControlsInError => formHelper != null && formHelper.ControlsInError.HasControlsInError;

        /// <summary>
        /// Loading XAML
        /// </summary>
        private void loadGeomForm(string fileName)
        {
            // Unhooks the previous dialog's handlers before dlgPanel is replaced, so the old panel
            // no longer drives text alignment.
            DisconnectPanel();
            object p = formLoader.LoadXAMLFormFromName(fileName);
            dlgPanel = p as Panel;
            // If the layout's root is not a WPF Panel, dlgPanel is null and form initialisation
            // fails here.
            initializeForm(dlgPanel, geomScalars, geometry as IScalarsEditable, geometry.Limits);
            ConnectPanel();
            // The old dialog is removed from the stack panel, so only the latest dialog is shown.
            contentXamlPanel.Children.Clear();
            contentXamlPanel.Children.Add(dlgPanel);
        }

        private void ConnectPanel()
        {
            dlgPanel.LayoutUpdated += Panel_LayoutUpdated;
            dlgPanel.SizeChanged += Panel_SizeChanged;
            dlgPanel.Loaded += Panel_Loaded;
        }

        private void DisconnectPanel()
        {
            if(dlgPanel != null)
            {
                dlgPanel.LayoutUpdated -= Panel_LayoutUpdated;
                dlgPanel.SizeChanged -= Panel_SizeChanged;
                dlgPanel.Loaded -= Panel_Loaded;
            }
        }

        /// <summary>
        /// Loaded, SizeChanged and LayoutUpdated all realign text widths, because label widths can
        /// change at each of these stages.
        /// </summary>
        private void Panel_Loaded(object sender, RoutedEventArgs e)
        {
            _wpfTextAligner.UpdateTextWidths(dlgPanel);
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _wpfTextAligner.UpdateTextWidths(dlgPanel);
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so this realignment runs often.
        /// </summary>
        private void Panel_LayoutUpdated(object sender, EventArgs e)
        {
            _wpfTextAligner.UpdateTextWidths(dlgPanel);
        }

        /// <summary>
        /// App should implement IXAMLFormLoader; null if not.
        /// </summary>
        /// <returns></returns>
        private IXAMLFormLoader GetFormLoader()
        {
            IXAMLFormLoader xamlFormLoader = null;

            // Determine whether app inherits IXAMLFormLoader
            IHasInstrument iHasInstrument = MainApp.App as IHasInstrument;
            if (iHasInstrument != null)
            {
                xamlFormLoader = iHasInstrument.Instrument as IXAMLFormLoader;
            }
            return xamlFormLoader;
        }

        /// <summary>
        /// Populate the form variable with data for this test
        /// </summary>
        /// <param name="form"></param>
        /// <param name="scalarPool"></param>
        /// <param name="scalarsEditable"></param>
        /// <param name="additionalLimits"></param>
        private void initializeForm(Panel form, ScalarPool scalarPool, IScalarsEditable scalarsEditable, ILimitsPool additionalLimits)
        {
            var additionalLimitsPools = new System.Collections.Generic.List<ILimitsPool> { additionalLimits };
            // The single-element list puts the geometry's own limits alongside the variable
            // limits. FormHelper.Form is set before UpdateForm reads dlgPanel.
            formHelper?.Dispose();
            formHelper = new WPFScalarFormControlHelper(scalarPool, AppVariablesHelper.VariablesHandler, AppVariablesHelper.VariablePreferences,
                                            additionalLimitsPools, scalarsEditable, 1, parentFormControl) { Form = form };
            UpdateForm();
        }

        public void UpdateForm()
        {
            // Rebinds the scalar values, then hides the notes and constants sections again, since
            // a layout may declare either expander or neither.
            formHelper.InitializeForm(dlgPanel, false);
            System.Windows.Controls.Expander people = dlgPanel.FindName("NotesExpander") as System.Windows.Controls.Expander;
            // FindName returns null when the name is missing, and the type test then skips the
            // step.
            if (people is System.Windows.Controls.Expander)
            {
                people.Visibility = Visibility.Collapsed;
            }
            var incoming = dlgPanel.FindName("GeomConstants") as System.Windows.Controls.Expander;
            if (incoming is System.Windows.Controls.Expander)
            {
                incoming.Visibility = Visibility.Collapsed;
            }
        }

        #region ISimpleStepConsumer

        /// <summary>
        /// The geometry dialog has no step summary of its own, so the text is shown as given.
        /// </summary>
        public string GetSummaryFormatString()
        {
            return "{0}";
        }

        /// <summary>
        /// The geometry dialog has no procedure or ramp type combos, so there is nothing to change.
        /// </summary>
        public void OnProcedureTypeComboChng(CDialogNode node, int selectedIndex)
        {
        }

        public void OnRampTypeCombosChng(CDialogNode node, int selectedIndex)
        {
        }

        /// <summary>
        /// This host shows the one geometry dialog and sets up no sub forms.
        /// </summary>
        public bool InitializeSubForm(IModalOptionForm modalForm)
        {
            return false;
        }

        /// <summary>
        /// The host edits a geometry, not a document, so this is the app's active document.
        /// </summary>
        public IAppDoc ActiveDoc => (MainApp.App as IDocViewApp)?.ActiveDoc;

        #endregion

        /// <summary>
        /// Gives StartupPath followed by TAF\English\, including the trailing separator.
        /// </summary>
        public string XAMLDataFilePath
        {
            get
            {
                // This directory ends with "TAF\English\" in your build directories, and matches the "Binary" folder that your project files put in the src
                return WForms.Application.StartupPath + @"\TAF\" + languageString + @"\";
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel xamlHostPanel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.xamlHostPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // xamlHostPanel
            // 
            this.xamlHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xamlHostPanel.Location = new System.Drawing.Point(0, 0);
            this.xamlHostPanel.Name = "xamlHostPanel";
            this.xamlHostPanel.Size = new System.Drawing.Size(339, 212);
            this.xamlHostPanel.TabIndex = 0;
            // 
            // GeometryXamlHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xamlHostPanel);
            this.Name = "GeometryXamlHost";
            this.Size = new System.Drawing.Size(339, 212);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
