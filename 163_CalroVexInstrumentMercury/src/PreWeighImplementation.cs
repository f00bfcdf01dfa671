/*
 * Keeps a fixed list of 25 pre-weigh pans and drives the instrument's pre-weigh sequence from it.
 * StartPreWeigh sends the selected tray numbers first and only then the apply action, so the
 * selection must be set on the pans before it is called. PreWeighOnePan sets that selection for a
 * single tray. PopulatePropertiesFromStatus works the other way, copying a transducer status into
 * the pans and the sequence properties. Their private setters log and raise PropertyChanged only
 * when a value actually changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercury
{
    public class PreWeighImplementation : IPreWeighImplementation, INotifyPropertyChanged
    {
        /// <summary>
        /// Action ids sent through MercuryGenericAction, by StartPreWeigh and StopPreWeigh
        /// respectively.
        /// </summary>
        private const uint PreWeighSequenceApplyCommandId = 50401307;
        private const uint PreWeighSequenceStopCommandId = 50401308;
        /// <summary>
        /// Both the default pan list and the status copy loop use this count. So any list assigned
        /// to PreWeighPans, and each status PanData, must hold at least 25 entries.
        /// </summary>
        private const int PanCount = 25;

        private readonly IMercuryInstrument _instrument;
        private List<IPreWeighPan> _preWeighPans;
        private int _currentPanPreWeighing;
        private bool _preWeighActive;
        private int _cyclesRemaining;
        private PreWeightState _preWeighState;

        public PreWeighImplementation(IMercuryInstrument instrument)
        {
            _instrument = instrument;
        }

        // start the pre-weigh sequence on the instrument
        public bool StartPreWeigh()
        {
            var set = new MercuryTransducerSetPanListForPreWeighCommand();
            var sb = new StringBuilder();
            sb.Append("Pre Weigh Pan Selections: ");
            // Tray numbers are sent, not list indexes. Example: pans with TrayNumber 3 and 7
            // selected give NumberOfPans 2, TrayLocations [3, 7] and the log text "Pre Weigh Pan
            // Selections: 3, 7". With nothing selected, the command is still sent with a count of
            // 0.
            var selectedPans = PreWeighPans.Where(x => x.IsSelected).Select(x => x.TrayNumber).ToList();
            sb.Append(string.Join(", ", selectedPans));
            set.NumberOfPans = selectedPans.Count;
            set.TrayLocations = new List<int>(selectedPans);

            var result = _instrument.SendCommand(set);
            // If the selection is rejected, the apply action is not sent and the method returns
            // false.
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug($"Failed to set PreWeigh Selection on instrument.  Result = {result.Result.ToString()}", false);
                return false;
            }
            _instrument.Log.Debug($"Successfully Sent PreWeigh Pan Selection to instrument: {sb?.ToString()}", false);


            // Returns true only after both commands report Success. This action carries no pan
            // data of its own and follows the list sent just before it.
            result = _instrument.SendCommand(new MercuryGenericAction(PreWeighSequenceApplyCommandId, "GenericAction"));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug($"Start Pre Weigh Command Failed: result = {result.Result.ToString()}", false);
                return false;
            }
            _instrument.Log.Debug("Start Pre Weigh Command successfully sent to the instrument", false);

            return true;
        }

        // stop the pre-weigh sequence on the instrument
        public bool StopPreWeigh()
        {
            // Sends only the stop action. The pan selection and the properties here stay unchanged
            // until the next status is copied in.
            var result = _instrument.SendCommand(new MercuryGenericAction(PreWeighSequenceStopCommandId, "GenericAction"));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug($"Stop Pre Weigh Command Failed: result = {result.Result.ToString()}", false);
                return false;
            }
            _instrument.Log.Debug("Stop Pre Weigh Command successfully sent to the instrument", false);

            return true;
        }

        // pre-weigh one pan
        public bool PreWeighOnePan(int location)
        {
            // Clears every other selection, and the change persists after the call. A location
            // that matches no TrayNumber leaves nothing selected, so an empty list is sent.
            foreach (IPreWeighPan tray in PreWeighPans)
                tray.IsSelected = (tray.TrayNumber == location);
            return StartPreWeigh();
        }

        public List<IPreWeighPan> PreWeighPans
        {
            get
            {
                // Built lazily with TrayNumber 1 to 25 in list order, without raising
                // PropertyChanged. Assigning null through the setter makes the next read rebuild
                // this default list.
                if (_preWeighPans == null)
                {
                    _preWeighPans = new List<IPreWeighPan>();
                    for (int i = 0; i < PanCount; i++)
                        _preWeighPans.Add(new PreWeighPan(false, false, 0, i + 1));
                }
                return _preWeighPans;
            }

            set
            {
                _preWeighPans = value;
                RaisePropertyChanged("PreWeighPans");
            }
        }

        public int CurrentPanPreWeighing
        {
            get
            {
                return _currentPanPreWeighing;
            }
            private set
            {
                if (value != _currentPanPreWeighing)
                {
                    _instrument.Log.Debug($"Current Pan Pre Weighing Changed to: {value}", false);
                    _currentPanPreWeighing = value;
                    RaisePropertyChanged("CurrentPanPreWeighing");
                }
            }
        }

        public bool PreWeighActive
        {
            get
            {
                return _preWeighActive;
            }
            private set
            {
                if (value != _preWeighActive)
                {
                    _instrument.Log.Debug($"PreWeigh Active Changed to: {value}", false);
                    _preWeighActive = value;
                    RaisePropertyChanged("PreWeighActive");
                    // Also notifies the Cortex node's InstrumentIsBusy, so listeners bound to that
                    // node re-read its busy state whenever the active flag flips.
                    var n = (_instrument.Cortex as MercuryNode);
                    n.RaisePropertyChanged("InstrumentIsBusy");
                }
            }
        }

        public int CyclesRemaining
        {
            get
            {
                return _cyclesRemaining;
            }
            private set
            {
                if (value != _cyclesRemaining)
                {
                    _instrument.Log.Debug($"Cycles Remaining Changed to: {value}", false);
                    _cyclesRemaining = value;
                    RaisePropertyChanged("CyclesRemaining");
                }
            }
        }

        public PreWeightState PreWeighState
        {
            get
            {
                return _preWeighState;
            }
            private set
            {
                if (value != _preWeighState)
                {
                    _instrument.Log.Debug($"PreWeigh State Changed to: {value}", false);
                    _preWeighState = value;
                    RaisePropertyChanged("PreWeighState");
                }
            }
        }

        // pass through to update status from the transducer
        public void PopulatePropertiesFromStatus(MercuryTransducerPreWeighStatus status)
        {
            // Copies pan data by position: PanData[i] goes to PreWeighPans[i], whatever tray
            // number that pan holds.
            for (int i = 0; i < PanCount; i++)
            {
                PreWeighPans[i].Available = status.PanData[i].Available;
                PreWeighPans[i].MeasuredWeightMg = status.PanData[i].MeasuredWeightMg;
                PreWeighPans[i].IsSelected = status.PanData[i].IsSelected;
            }
            // Each of these four setters raises its own event only on change. PreWeighStatus is
            // raised on every call, even when nothing changed.
            PreWeighActive = status.SequenceActive;
            PreWeighState = status.PreWeightState;
            CurrentPanPreWeighing = status.CurrentPanPreWeighing;
            CyclesRemaining = status.CyclesRemaining;
            RaisePropertyChanged("PreWeighStatus");
        }


        //INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if the last handler unsubscribes on another thread. Callers here pass the
            // property name explicitly instead of relying on CallerMemberName.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
