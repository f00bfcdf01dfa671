/*
 * Drives the SDT pre-weigh sequence and mirrors its progress for bound views. StartPreWeigh sends
 * the selected tray list and then the start action; PreWeighOnePan narrows the selection to one
 * tray first. Status updates arrive through the two Populate methods. They copy the instrument's
 * reported state and per-pan data into properties whose setters notify only on change. The lazily
 * built pan list is shared by selection, commands and updates.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesSdt.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.Nodes.Transducer
{
    /// <summary>
    /// The SDT pre-weigh sequence as the transducer node and the pre-weigh view see it. Commands go
    /// out through the instrument; property values come only from the pre-weigh status and data
    /// the instrument reports.
    /// </summary>
    public class PreWeighImplementation : IPreWeighImplementation
    {
        private readonly IMercuryInstrument _instrument;
        private List<IPreWeighPan> _preWeighPans;
        private int _currentSamplePanPreWeighing;
        private int _currentRefPanPreWeighing;
        private int _cyclesRemaining;
        private PreWeightState _preWeighState;

        public PreWeighImplementation(IMercuryInstrument instrument)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// Sends the selected trays, then starts the sequence; false when either command fails.
        /// </summary>
        public bool StartPreWeigh()
        {
            // Only selected pans go in, as uint tray numbers; with none selected, the command
            // carries an empty list and is still sent.
            var select = new SDTTransducerSelectTrayLocationForPreweighCommand
            {
                PansToPreWeigh = PreWeighPans.Where(x => x.IsSelected).Select(x => (uint)x.TrayNumber).ToList()
            };
            var result = _instrument.SendCommand(select);
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Failed to set PreWeigh Selection on instrument. Result = " + result.Result);
                return false;
            }

            // The start action goes out only after the selection succeeded, so a failed selection
            // returns false without starting anything.
            result = _instrument.SendCommand(new MercuryGenericAction((uint)ControlId.CmdTransducerStartPreWeigh));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Start Pre Weigh Command Failed: result = " + result.Result);
                return false;
            }
            _instrument.Log.Debug("Start Pre Weigh Command successfully sent to the instrument");
            return true;
        }

        public bool StopPreWeigh()
        {
            var result = _instrument.SendCommand(new MercuryGenericAction((uint)ControlId.CmdTransducerStopPreWeigh));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Stop Pre Weigh Command Failed: result = " + result.Result);
                return false;
            }
            _instrument.Log.Debug("Stop Pre Weigh Command successfully sent to the instrument");
            return true;
        }

        /// <summary>
        /// Selects only the given tray and starts the sequence.
        /// </summary>
        public void PreWeighOnePan(int location)
        {
            // With pans 1 to 8 and location 3, only tray 3 ends up selected; a location matching
            // no tray leaves every pan unselected, so the start then sends an empty selection.
            foreach (IPreWeighPan pan in PreWeighPans)
            {
                pan.IsSelected = pan.TrayNumber == location;
            }
            StartPreWeigh();
        }

        /// <summary>
        /// One pan per tray location of the instrument, made on first use.
        /// </summary>
        public List<IPreWeighPan> PreWeighPans
        {
            get
            {
                if (_preWeighPans == null)
                {
                    _preWeighPans = new List<IPreWeighPan>();
                    // The range is inclusive, so MinPanNumber 1 and MaxPanNumber 8 give eight
                    // pans, one for each of trays 1 to 8. If MaxPanNumber is below MinPanNumber,
                    // the list stays empty but is still cached, because it is no longer null.
                    for (int tray = _instrument.MinPanNumber; tray <= _instrument.MaxPanNumber; tray++)
                    {
                        _preWeighPans.Add(new CalroVex.InstrumentMercuryTypesSdt.Statuses.PreWeighPan(false, false, 0, tray));
                    }
                }
                return _preWeighPans;
            }
            set
            {
                // Assigning null makes the next get rebuild the list from the instrument's pan
                // range.
                _preWeighPans = value;
                RaisePropertyChanged();
            }
        }

        public int CurrentSamplePanPreWeighing
        {
            get { return _currentSamplePanPreWeighing; }
            private set
            {
                // Equal values return early, so repeated identical status reports raise no
                // notification; the next three setters follow the same rule.
                if (value == _currentSamplePanPreWeighing) return;
                _currentSamplePanPreWeighing = value;
                RaisePropertyChanged();
            }
        }

        public int CurrentRefPanPreWeighing
        {
            get { return _currentRefPanPreWeighing; }
            private set
            {
                if (value == _currentRefPanPreWeighing) return;
                _currentRefPanPreWeighing = value;
                RaisePropertyChanged();
            }
        }

        public int CyclesRemaining
        {
            get { return _cyclesRemaining; }
            private set
            {
                if (value == _cyclesRemaining) return;
                _cyclesRemaining = value;
                RaisePropertyChanged();
            }
        }

        public PreWeightState PreWeighState
        {
            get { return _preWeighState; }
            private set
            {
                if (value == _preWeighState) return;
                // The log line is written only on a real change and before the value is stored,
                // which gives a debug trace of state transitions.
                _instrument.Log.Debug("PreWeigh State Changed to: " + value);
                _preWeighState = value;
                RaisePropertyChanged();
            }
        }

        public void PopulatePropertiesFromPreWeighStatus(SDTTransducerPreWeighStatus status)
        {
            CyclesRemaining = status.CyclesRemaining;
            PreWeighState = status.PreWeightState;
            CurrentSamplePanPreWeighing = status.CurrentSamplePanPreWeighing;
            CurrentRefPanPreWeighing = status.CurrentReferencePanPreWeighing;
            // Raised on every call, unlike the four setters, so a listener on the name
            // PreWeighStatus hears each report even when no value changed.
            RaisePropertyChanged("PreWeighStatus");
        }

        /// <summary>
        /// Copies the reported pan data onto the pans with the same tray number; pans the status
        /// does not name are left as they are.
        /// </summary>
        public void PopulatePansFromPreWeighStatus(SDTTransducerPreWeighDataStatus status)
        {
            foreach (IPreWeighPan reported in status.PanData)
            {
                // Pans are matched by tray number, not by position, and reported trays missing
                // from the list are skipped; if two entries share a tray, the later one wins.
                IPreWeighPan pan = PreWeighPans.FirstOrDefault(x => x.TrayNumber == reported.TrayNumber);
                if (pan == null) continue;
                pan.Available = reported.Available;
                pan.MeasuredWeightMg = reported.MeasuredWeightMg;
                // The reported selection overwrites the local one, so any tray choice not yet sent
                // is replaced.
                pan.IsSelected = reported.IsSelected;
            }
            // One notification covers the whole list and is sent even when no pan matched; this
            // method raises nothing for individual pans.
            RaisePropertyChanged(nameof(PreWeighPans));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters call this without
        /// an argument.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
