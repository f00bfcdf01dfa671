/*
 * Adds a standby gas 4 concentration to the blending GDM node and keeps it in step with the
 * instrument. The constructor registers the get and set commands for this value, so they exist
 * before any property access or Init. Writing StandbyGas4 stores the value, raises a change notice
 * and sends the set command, then reverts if the instrument does not answer Ok. Init reads the
 * value back on a background task, which closes the init bracket that StartInit opens.
 */
using CalroVex.InstrumentMercury.Nodes;
using System.Windows.Forms;
using System.Windows.Threading;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.BlendingGDM;
using System.Threading.Tasks;


namespace CalroVex.InstrumentMercurySa.Nodes {
    public class SABlendingGDMNode : MercuryBlendingGDMNode, IMercurySABlendingGDM {
        #region Private Vars
        private float _currentChannelAPercent;
        private float _currentChannelBPercent;
        private float _standbyGas4;

        #endregion

        #region Constructors

        public SABlendingGDMNode(IMercuryInstrument instrument, IMercuryCortex cortex) : base(instrument) {
            
            // Make sure all the commands are there.
            Instrument.AddCommandDefinition(new SABGDMSetStandbyGas4ConCommand(), null);
            // The set command is registered without a response object, while the get command is
            // paired with one; GetStandbyGas4 and Init read cmd.Response as that response type.
            Instrument.AddCommandDefinition(new SABGDMGetStandbyGas4ConCommand(), new SABGDMGetStandbyGas4ConResponse());


        }
        #endregion

        #region IMercuryBlendingGDM members

        /// <summary>
        /// Only this class or its subclasses can set this value, and unlike StandbyGas4 a change is
        /// not sent to the instrument.
        /// </summary>
        public override float CurrentChannelAPercent {
            get {
                return _currentChannelAPercent;
            }
            protected set {
                _currentChannelAPercent = value;
                RaisePropertyChanged("CurrentChannelAPercent");
            }
        }

        public override float CurrentChannelBPercent {
            get {
                return _currentChannelBPercent;
            }
            protected set {
                _currentChannelBPercent = value;
                RaisePropertyChanged("CurrentChannelBPercent");
            }
        }

        /// <summary>
        /// Mercury has a new parameter that we need to add here.
        /// </summary>
        public float StandbyGas4 {
            get {
                return _standbyGas4;
            }
            set {
                // The prior value is kept so that a rejected write can be undone.
                float old = _standbyGas4;
                _standbyGas4 = value;
                RaisePropertyChanged("StandbyGas4");

                // send to instrument
                SABGDMSetStandbyGas4ConCommand c = new SABGDMSetStandbyGas4ConCommand() { StandbyGas4Conc = value };
                // Send only
                InstrumentCommandResult result = Instrument.SendCommand(c).Result;
                // The revert is queued on the calling thread's dispatcher rather than done inline,
                // so the new value stays visible until that dispatcher runs it; for example,
                // writing 5 over 3 and getting a failure shows 5, then 3.
                if (result != InstrumentCommandResult.Ok) {
                    // revert to old

                    Dispatcher.CurrentDispatcher.BeginInvoke(new MethodInvoker(() => {
                        _standbyGas4 = old;
                        RaisePropertyChanged("StandbyGas4");
                    }));
                }
            }
        }

        /// <summary>
        /// Reads the standby gas 4 concentration from the instrument.
        /// </summary>
        public void GetStandbyGas4() {
            // read from instrument
            InstrumentCommand cmd = Instrument.SendCommand(new SABGDMGetStandbyGas4ConCommand());
            if (cmd.Result == InstrumentCommandResult.Ok) {
                SABGDMGetStandbyGas4ConResponse r = (SABGDMGetStandbyGas4ConResponse)cmd.Response;
                _standbyGas4 = r.StandbyGas4Conc;
                RaisePropertyChanged("StandbyGas4");
            }


        }

        #endregion

        #region MercuryBlendingGDMNode Overrides

        /// <summary>
        /// Early init of the node --  non cached items must be done here.
        /// </summary>
        public override void Init() {
            // Init returns before the instrument read is done, because the background task calls
            // EndInit only after that read.
            StartInit();

            // Part of init to allow us to sync
            base.Init();
            Task.Factory.StartNew(() => {
                // Read from instrument
                InstrumentCommand cmd = Instrument.SendCommand(new SABGDMGetStandbyGas4ConCommand());
                if (cmd.Result == InstrumentCommandResult.Ok) {
                    if (cmd.Response is SABGDMGetStandbyGas4ConResponse response) {
                        _standbyGas4 = response.StandbyGas4Conc;
                        RaisePropertyChanged("StandbyGas4");
                    }
                }

                EndInit();

            });
 
        }


        #endregion

    }
}
