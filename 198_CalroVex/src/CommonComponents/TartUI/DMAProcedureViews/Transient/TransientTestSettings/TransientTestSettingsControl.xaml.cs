/*
 * Joins the text summaries of its five child sections into one string, in a fixed order.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.Controls;


namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings
{
    /// <summary>
    /// Interaction logic for TransientTestSettingsControl.xaml
    /// </summary>
    public partial class TransientTestSettingsControl : UserControl
    {
        #region Constructor
        public TransientTestSettingsControl ()
        {
            InitializeComponent ();
        }
        #endregion

        #region to String
        public override string ToString ()
        {
            StringBuilder retval = new StringBuilder ();

            // Append is used instead of AppendLine because the children, such as StepTerminate,
            // end each of their lines with a newline themselves. A child with nothing to report
            // adds nothing.
            retval.Append (ControlledTestParams.ToString());

            retval.Append (ZeroTiming.ToString ());

            retval.Append(LinearSamplingMode.ToString ());

            retval.Append(DataAcquisition.ToString ());

            // This is the named StepTerminate child instance, whose summary covers the enabled
            // termination and equilibrium settings.
            retval.Append (StepTerminate.ToString ());

            return retval.ToString ();
        }
        #endregion
    }
}
