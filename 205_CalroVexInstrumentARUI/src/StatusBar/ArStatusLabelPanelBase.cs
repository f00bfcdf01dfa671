/*
 * Common base for the AR status label panels. It supplies the FirstTime flag, which makes a panel
 * write its label on the first Tick even if no change was seen. It also has a helper that formats
 * an integer through a registered display variable.
 */
using System;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.StatusBar
{
    internal class ArStatusLabelPanelBase : StatPanelLabelBase
    {
        public ArStatusLabelPanelBase(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
            // Subclasses clear this after their first label write.
            FirstTime = true;
        }

        protected bool FirstTime
        { get; set; }

        /// <summary>
        /// Formats the value using the variables preferences.
        /// </summary>
        /// <param name="value">status.</param>
        /// <param name="variableId">the variable id.</param>
        /// <returns>formatted value.</returns>
        protected string FormatValue(Guid variableId, int value)
        {
            string statusText = string.Empty;
            
            IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(variableId);
            // An unknown variable id gives an empty string rather than failing.
            if (variable != null)
            {
                statusText = variable.Format(value, ApplicationHelper.VariablePreferences, null /* overriders */, false /* useExtendedPrecision */, 0 /* forced precision */, false /* alwaysIncludeMaximumPossibleDigits */);
            }
            return statusText;
        }
    }
}
