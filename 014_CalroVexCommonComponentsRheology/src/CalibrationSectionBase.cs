using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// Base for one expandable section of a calibration tab. The tab connects each section to the
    /// instrument, forwards run state changes and opens or closes the sections' expanders.
    /// </summary>
    public class CalibrationSectionBase : UserControl
    {
        private ControlExpander _expander;
        private bool _showCalibration;
        private CalibrationRequiredState _state;

        /// <summary>
        /// Raised when the section's expander opens, so the tab can close the other sections.
        /// </summary>
        public event EventHandler ExpanderOpened;

        /// <summary>
        /// The instrument given to Connect; null until then.
        /// </summary>
        protected IInstrument Instrument { get; private set; }

        /// <summary>
        /// The geometry given to Connect by a geometry calibration tab; null for other sections.
        /// </summary>
        protected IGeometry Geometry { get; private set; }

        /// <summary>
        /// The calibration state the section last showed.
        /// </summary>
        public CalibrationRequiredState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// The calibration state this section reports; None unless a derived section knows it.
        /// </summary>
        protected virtual CalibrationRequiredState CalibrationState
        {
            get { return CalibrationRequiredState.None; }
        }

        /// <summary>
        /// True when a run state change should collapse this section's expander.
        /// </summary>
        public virtual bool DoCloseExpander
        {
            get { return false; }
        }

        /// <summary>
        /// Expander that shows and hides the section body; derived sections assign it.
        /// </summary>
        protected ControlExpander Expander
        {
            get { return _expander; }
            set
            {
                if (_expander != null)
                {
                    _expander.ExpandedStateChanged -= ExpanderExpandedStateChanged;
                }
                _expander = value;
                if (_expander != null)
                {
                    _expander.ExpandedStateChanged += ExpanderExpandedStateChanged;
                }
            }
        }

        private void ExpanderExpandedStateChanged(object sender, EventArgs e)
        {
            if (_expander != null && !_expander.IsDisposed && _expander.ExpandedState)
            {
                ExpanderOpened?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Text of the section's expander header.
        /// </summary>
        public string HeaderText
        {
            get { return _expander != null ? _expander.ExpanderText : Text; }
            set
            {
                if (_expander != null)
                {
                    _expander.ExpanderText = value;
                }
                Text = value;
            }
        }

        /// <summary>
        /// Whether the calibration part of the section is shown; setting it opens or closes the
        /// expander to match.
        /// </summary>
        public bool ShowCalibration
        {
            get { return _showCalibration; }
            set
            {
                _showCalibration = value;
                OnShowCalibrationChanged();
            }
        }

        protected virtual void OnShowCalibrationChanged()
        {
            if (_expander != null && !_expander.IsDisposed)
            {
                _expander.ExpandedState = _showCalibration;
            }
        }

        /// <summary>
        /// Attaches the section to the instrument and brings it up to the current run state.
        /// </summary>
        public virtual void Connect(IInstrument instrument)
        {
            Instrument = instrument;
            OnConnected();
            OnRunStateChanged();
        }

        /// <summary>
        /// Attaches a geometry section to the instrument and the geometry it calibrates.
        /// </summary>
        public void Connect(IInstrument instrument, IGeometry geometry)
        {
            Geometry = geometry;
            Connect(instrument);
        }

        /// <summary>
        /// Called once Instrument (and Geometry) are set; derived sections hook up here.
        /// </summary>
        protected virtual void OnConnected()
        {
        }

        /// <summary>
        /// Called by the tab when the instrument's run state or master changes.
        /// </summary>
        public virtual void OnRunStateChanged()
        {
            if (DoCloseExpander)
            {
                CloseExpander();
            }
        }

        public void OpenExpander()
        {
            if (_expander != null && !_expander.IsDisposed)
            {
                _expander.ExpandedState = true;
            }
        }

        public void CloseExpander()
        {
            if (_expander != null && !_expander.IsDisposed)
            {
                _expander.ExpandedState = false;
            }
        }

        /// <summary>
        /// Releases what the section holds; derived sections extend it and call the base.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                Expander = null;
                Instrument = null;
                Geometry = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposeMain(disposing);
            base.Dispose(disposing);
        }
    }
}
