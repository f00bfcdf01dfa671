/*
 * Extends WPF form scalar extraction so that controls implementing ITestSettings contribute scalar
 * ids through their print helpers instead of through the base handling. Other controls fall
 * through to the base class unchanged, and the pool passed to the base is handed on to each
 * helper.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using FormHelper;
    using Variables;
    using General;
    using RheologyGeneral;
    using System.Collections.Generic;
    using System.Windows.Controls;

    internal class SimpleStepFormScalarExtracter : WpfFormScalarExtracter
    {
        public SimpleStepFormScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler)
            : base(scalars, variablesHandler)
        { }

        protected override void ProcessUserControl(UserControl control)
        {
            ITestSettings asTestSettings = control as ITestSettings;

            // A test-settings control that lacks ITestSettingsPrintAccess adds nothing, because
            // the base handling is skipped for it.
            if (asTestSettings != null)
                ProcessTestSettingsControl(asTestSettings);
            else
                base.ProcessUserControl(control);
        }

        override public List<System.Guid> GetProcedureMustExcludeScalarIds()
        {
            // Returns a new list on each call, holding only the sampling-rate type id.
            return new List<System.Guid>() { RheologyScalarIds.ProcedureSamplingRateType };
        }

        private void ProcessTestSettingsControl(ITestSettings connector)
        {
            ITestSettingsPrintAccess printAccess = connector as ITestSettingsPrintAccess;

            if (printAccess != null)
            {
                // Both helpers are requested, false first and then true, and their lists are
                // appended in that order; a null helper is skipped.
                ITestSettingsPrintHelper helper = printAccess.GetPrintHelper(false, this.Scalars);
                if (helper != null)
                    this.AddToList(helper.GetVisibleParameters(connector));

                helper = printAccess.GetPrintHelper(true, this.Scalars);
                if (helper != null)
                    this.AddToList(helper.GetVisibleParameters(connector));
            }
        }
    }
}
