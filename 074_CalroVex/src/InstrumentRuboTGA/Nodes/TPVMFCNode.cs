/*
 * Tracks furnace and VCR state from heartbeats and sends open or close commands for the TPVMFC
 * node. HeartbeatReceived unpacks five flags from the heartbeat's Reserved5 value and records the
 * last motion direction seen while the furnace was in the middle. The query methods return those
 * cached flags, and ToggleFurnace chooses open or close from them. Commands are handed to StartNew
 * as delegates that return whether the command succeeded, and the cached flags change only when
 * the next heartbeat arrives.
 */
using System.Collections;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.TPVMFC;

namespace CalroVex.InstrumentRuboTga.Nodes
{
    public class TPVMFCNode : MercuryNode, ITPVMFCNode
    {
        private bool _isVcrOpen;
        private bool _isFurnaceMoving;
        private bool _isFurnaceOpen;
        private bool _isDirectionUp;
        private bool _isFurnaceMiddle;

        /// <summary>
        /// Holds _up (1) or _down (0); ToggleFurnace switches on the literals 0 and 1, so the two
        /// must stay in step. It starts at 0, which counts as down.
        /// </summary>
        private int _previousDirection;
        private int _down;
        private int _up = 1;

        public bool IsVcrOpen()
        {
            return _isVcrOpen;
        }


        public bool IsFurnaceOpen()
        {
            return _isFurnaceOpen;
        }

        public bool IsFurnaceMiddle()
        {
            return _isFurnaceMiddle;
        }

        public bool IsFurnaceMoving()
        {
            return _isFurnaceMoving;
        }

        /// <summary>
        /// Checks run in priority order: an open furnace closes; a moving furnace closes if moving
        /// up and opens otherwise; a stopped furnace in the middle opens if its last recorded
        /// direction was down (0) and closes if it was up (1); any other state opens. Example: the
        /// furnace stopped in the middle after last moving up gives close.
        /// </summary>
        public void ToggleFurnace()
        {
            if (_isFurnaceOpen)
            {
                CloseFurnace();
                return;
            }

            if (_isFurnaceMoving)
            {
                if (_isDirectionUp)
                {
                    CloseFurnace();
                    return;
            }
                OpenFurnace();
                return;
            }
            if (_isFurnaceMiddle)
            {
                switch (_previousDirection)
                {
                    case 0:
                        OpenFurnace();
                        break;
                    case 1:
                        CloseFurnace();
                        break;
                }
                return;
            }

            OpenFurnace();
        }



        public override void HeartbeatReceived(IMercuryHeartbeat heartbeat)
        {
            // BitArray built from an int takes bits least significant first: bit 0 VCR open, 1
            // moving, 2 direction up, 3 middle, 4 open. Example: Reserved5 = 14 (binary 01110)
            // sets moving, up and middle, so the direction below becomes _up.
            var statusBits = new BitArray(new[] { (int)heartbeat.Reserved5 });
            _isVcrOpen = statusBits[0];
            _isFurnaceMoving = statusBits[1];
            _isDirectionUp = statusBits[2];
            _isFurnaceMiddle = statusBits[3];
            _isFurnaceOpen = statusBits[4];

            // Direction is recorded only while the furnace is both in the middle and moving, so a
            // furnace that stops there keeps the direction it last moved in.
            if (_isFurnaceMiddle && _isFurnaceMoving)
            {
                if (_isDirectionUp)
                    _previousDirection = _up;
                else _previousDirection = _down;
            }

            // The cached flags are updated before the base handler runs.
            base.HeartbeatReceived(heartbeat);
        }

        public override bool RequiredForExperiment => true;

        public TPVMFCNode(IMercuryInstrument instrument)
            : base(instrument, MercuryNodeRole.TPVMFC, 10)
        {
            _versionId = 0x100A004;
            _heartbeatStatusId = 0x102A004;
            _getHeartbeatStatusId = 0x100A005;
            _activeErrorsId = 0x100A006;

            LocalizedName = "TPVMFC";
            // The open and close commands are registered with no response definition (null).
            Instrument.AddCommandDefinition(new FurnaceOpenCommand(), null, 10000);
            Instrument.AddCommandDefinition(new FurnaceCloseCommand(), null, 10000);
        }

        public void OpenFurnace()
        {
            StartNew(() =>
            {
                //open the furnace
                Instrument.Log.Debug("about to send open furnace request");
                // A non-success result is logged, and the delegate returns true only when the
                // result is Success.
                var result = Instrument.SendCommand(new FurnaceOpenCommand());
                if(result.Result != InstrumentCommandResult.Success)
                    Instrument.Log.Debug("Open furnace request failed. Result: " + result.Result);

                    return result.Result == InstrumentCommandResult.Success;
            });
        }

        public void CloseFurnace()
        {
            StartNew(() =>
            {

                //close the furnace
                Instrument.Log.Debug("about to send close furnace request");
                var result = Instrument.SendCommand(new FurnaceCloseCommand());
                if(result.Result != InstrumentCommandResult.Success)
                    Instrument.Log.Debug("Close furnace request failed. Result: " + result.Result);

                    return result.Result == InstrumentCommandResult.Success;
            });
        }
    }
}
