/*
 * Edits a copy of a test's scalar pool through a WinForms panel and writes the edited values back
 * into the original pool on request. InitializeForm must run first. It keeps the given pool, works
 * on a clone, and builds a scalar form helper that lays out controls for the clone in the main
 * panel. CopyValuesFromForm walks the panel's controls, including nested panels and group boxes.
 * For each control linked to a scalar by a Guid in its Tag, it copies the clone's value into the
 * original pool. Dispose releases the clone and the helper.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using System;
    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.CommonComponents.FormHelper;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CalroVex.Utils;

    internal class TestSettingsHelper : IDisposable
    {
        public TestSettingsHelper(Control parentControl, Panel mainPanel, ErrorProvider errorProvider)
        {
            ParentControl = parentControl;
            MainPanel = mainPanel;
            ErrorProvider = errorProvider;
        }

        private WinFormScalarFormControlHelper PanelHelper { get; set; }

        public ScalarPool TestScalars { get; private set; }

        private ScalarPool LocalScalars { get; set; }

        private Control ParentControl { get; set; }

        private Panel MainPanel { get; set; }

        private ErrorProvider ErrorProvider { get; set; }

        public void InitializeForm(ScalarPool scalarPool, ILimitsPool instrumentLimits)
        {
            // If either argument is null, nothing is set up. UpdateFormEnable and OkButtonClick
            // then do nothing because their null checks fail.
            if ((instrumentLimits != null) && (scalarPool != null))
            {
                this.TestScalars = scalarPool;
                // The form helper edits this clone, so TestScalars keeps its old values until
                // CopyValuesFromForm copies them across.
                this.LocalScalars = scalarPool.Clone() as ScalarPool;
                List<ILimitsPool> limitsList = new List<ILimitsPool>() { instrumentLimits };
                IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                this.PanelHelper = new WinFormScalarFormControlHelper(this.LocalScalars, variablesHandler, variablesHandler.VariablePreferences, limitsList, null, 0, this.ParentControl)
                {
                    ErrorProvider = this.ErrorProvider,
                };

                if (this.PanelHelper != null)
                {
                    this.PanelHelper.InitializeForm(this.MainPanel);
                }
            }
        }

        public void UpdateFormEnable(bool isEnabled)
        {
            if (this.PanelHelper != null)
            {
                this.PanelHelper.IsEnabled = isEnabled;
                this.PanelHelper.UpdateFormEnable(this.MainPanel);
            }
        }

        public void OkButtonClick()
        {
            // Both pools are set only by a successful InitializeForm, so this skips the copy when
            // the form was never initialized.
            if ((this.TestScalars != null) && (this.LocalScalars != null))
            {
                this.CopyValuesFromForm();
            }
        }

        public void CopyValuesFromForm()
        {
            try
            {
                this.CopyValuesFromForm(this.MainPanel);
            }
            catch (Exception ex)
            {
                // Any exception from the copy is reported as an error notification without a
                // dialog and is not rethrown. Values already copied before the failure stay in
                // TestScalars.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, Properties.Resources.FailCopyTestSettings, ex, false);
            }
        }

        public void CopyValuesFromForm(Panel formToUpdate)
        {
            if (formToUpdate != null)
            {
                this.CopyValuesFromControls(formToUpdate.Controls);
            }
        }

        private void CopyValuesFromControls(Control.ControlCollection controls)
        {
            if (this.MainPanel != null)
            {
                // Panels and group boxes are searched recursively, and each container is then also
                // passed to CopyValuesFromControl itself.
                foreach (Control control in controls)
                {
                    if (control is Panel)
                    {
                        this.CopyValuesFromForm(control as Panel);
                    }
                    else
                    {
                        GroupBox groupBox = control as GroupBox;

                        if (groupBox != null)
                        {
                            this.CopyValuesFromControls(groupBox.Controls);
                        }
                    }

                    this.CopyValuesFromControl(control);
                }
            }
        }

        public void CopyValuesFromControl(Control control)
        {
            // Only controls that the helper recognizes as linked by name and that carry a Tag are
            // copied. The Tag is unboxed as a Guid, so any other Tag type throws here.
            if (CScalarFormControlHelper.ControlIsLinked(control.Name) && (control.Tag != null))
            {
                Scalar containingScalar = this.PanelHelper.GetScalar((Guid)control.Tag);

                if (containingScalar != null)
                {
                    // Both pools are indexed by the same scalar id, and the value crosses over as
                    // a double.
                    this.TestScalars[containingScalar.Id].SetValue(this.LocalScalars[containingScalar.Id].GetDouble());
                }
            }
        }

        /// <summary>
        /// Builds a label from the scalar's variable in the current unit preferences. For example,
        /// name "Strain" with units "%" gives "Strain (%)".
        /// </summary>
        public static void FixLabel(Control control, string name, Guid scalarId)
        {
            IVariablePreferences varPrefs = ApplicationHelper.VariablePreferences;
            ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            IVariableDisplay varDisplay = ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.VariableId);
            string units = varDisplay.GetCurrentUnits(varPrefs, null);

            control.Text = name + " (" + units + ")";
        }

        public void Dispose()
        {
            // Only the clone and the helper are disposed. TestScalars was passed in to
            // InitializeForm and is left alone.
            if (this.LocalScalars != null)
            {
                this.LocalScalars.Dispose();
            }

            if (this.PanelHelper != null)
            {
                this.PanelHelper.Dispose();
            }
        }
    }
}
