using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.WPFControls;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Conditioning and sampling settings of an oscillation (type, time, cycles). Shows the WPF
    /// OscillationTimings control and links its named elements to the scalars given to Initialize.
    /// </summary>
    public class OscillationTimingControl : UserControl
    {
        private readonly OscillationTimings _timings;
        private WPFScalarFormControlHelper _helper;

        public OscillationTimingControl()
        {
            _timings = new OscillationTimings();
            var host = new ElementHost { Dock = DockStyle.Fill, Child = _timings };
            Controls.Add(host);
        }

        /// <summary>
        /// Links the timing elements to scalarPool, checked against the instrument's limits. The
        /// WPF elements show their own input errors, so errorProvider is not used.
        /// </summary>
        public void Initialize(IInstrument instrument, ScalarPool scalarPool, ErrorProvider errorProvider)
        {
            IVariablesApp va = MainApp.App as IVariablesApp;
            if (scalarPool == null || va == null || va.VariablesHandler == null)
            {
                return;
            }

            var limits = new List<ILimitsPool>();
            IInstrumentDataSupport dataSupport = instrument as IInstrumentDataSupport;
            if (dataSupport != null)
            {
                limits.Add(dataSupport.Limits);
            }

            IVariablesHandler variablesHandler = va.VariablesHandler;
            if (_helper != null)
            {
                _helper.Dispose();
            }
            _helper = new WPFScalarFormControlHelper(scalarPool, variablesHandler, variablesHandler.VariablePreferences,
                                                     limits, null, 0, this);
            _helper.InitializeForm(_timings.MasterPanel, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _helper != null)
            {
                _helper.Dispose();
                _helper = null;
            }
            base.Dispose(disposing);
        }
    }
}
