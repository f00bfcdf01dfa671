using System;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implements a generic stop message for the associated Touchscreen upgrade service
    /// </summary>
    public class ArTouchscreenStopCommand : ArSetMercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArTouchscreenStopCommand object.
        /// </summary>
        public ArTouchscreenStopCommand()
            : base(CMD_ACT | CMD_TOUCHSCREEN_UPGRADE, InstrumentCommandType.Set,
                                        "ArTouchscreenStopCommand")
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overriden Object ToString().
        /// </summary>
        public override string ToString()
        {
            // No payload is written beyond what the base produces.
            return "ArTouchscreenStopCommand ";
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CommonComponents.General.CheckParameter.ForNull(o, "o");
            ArTouchscreenStopCommand rhs = o as ArTouchscreenStopCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(rhs, "rhs");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArTouchscreenStopCommand clone = new ArTouchscreenStopCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

        #region Constants

        /// <summary>
        /// The action code is this value ORed with the command number. For example, 0x8010000 |
        /// 10001 gives 0x8012711.
        /// </summary>
        private static uint CMD_ACT = 0x8010000;

        private static uint CMD_TOUCHSCREEN_UPGRADE = 10001;    //DevDataDefs.h

        #endregion
    }
}
