/*
 * Static helpers that option and calibration panels use to format compliance and dimension values,
 * convert compliance by a fixed factor, and switch a text box between editable and read-only.
 * ToMicronsPerNewton multiplies by the factor and FromMicronsPerNewton divides by the same factor,
 * so the two undo each other.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.GeometrySupport
{
    public class DMAPanelHelpers
    {
        #region Useful helpers for panel class
        internal static string FormatCompliance(double f)
        {
            // NaN stands for no value and is shown as an empty string instead of being formatted.
            if (double.IsNaN(f))
                return "";
            else
            {
                // Casts the application directly, so an application that is not an IVariablesApp
                // throws InvalidCastException here.
                IVariablesHandler var = ((IVariablesApp)MainApp.App).VariablesHandler;
                return ComplianceVariable.Format(f, var.VariablePreferences, null, true, 0, false);
            }
        }

        internal static double ToMicronsPerNewton(double complRaw)
        {
            return 1.019716213E5 * complRaw;
        }

        internal static double FromMicronsPerNewton(double complRaw)
        {
            return complRaw / 1.019716213E5;
        }

        internal static string FormatDimension(double t)
        {
            if (double.IsNaN(t))
                return "";
            else
            {
                // The value is multiplied by 1000 before formatting; for example 0.025 becomes 25.
                double tIn_mm = t * 1000;
                return General.DoubleFormatter.Format(tIn_mm, General.DoubleFormatter.DoubleFormat.Double, 12, 6, false);
            }
        }

        internal static Variables.Variable ComplianceVariable
        {
            get
            {
                // Looked up again on every read of the property; nothing is cached.
                Variables.Variable svComp =
                    Variables.VariablesManager.Instance.FindVariable(TartVariableConstants.ClampCompliance);

                return svComp;
            }
        }
        internal static void TweakTextBoxEnable(System.Windows.Forms.TextBox tb, bool bEnable)
        {
            // All three settings follow the same flag, so a disabled box is also read-only and
            // skipped by the Tab key.
            tb.Enabled = bEnable;
            tb.ReadOnly = !bEnable;
            tb.TabStop = bEnable;
        }

        #endregion Useful helpers for panel class

    }
}
