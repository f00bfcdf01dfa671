using System;
using System.IO;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetTriosCtrlCmd for writing tirosCtrlCmd information to the Instrument.
    /// </summary>
    public class ArSetTriosCtrlCmdCommand : ArSetMercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArSetTriosCtrlCmd object.
        /// </summary>
        public ArSetTriosCtrlCmdCommand()
            : base(CMD_ACT | CMD_PASSTHRU_TRIOS_CONTRL_CMD, InstrumentCommandType.Set, "ArSetTriosCtrlCmdCommand")
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Overrides Object by the ToString() method.
        /// </summary>
        public override string ToString()
        {
            // This string has a trailing space, unlike the getter classes' names.
            return "ArSetTriosCtrlCmdCommand ";
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            // There are no payload fields, so only the base state is copied after the type check.
            base.CopyFrom(o);
            General.CheckParameter.ForNull(o, "o");
            ArSetTriosCtrlCmdCommand rhs = o as ArSetTriosCtrlCmdCommand;
            General.CheckParameter.ForAsFailure(rhs, "rhs");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            // A clone differs from a new instance only in what the base CopyFrom carries over.
            ArSetTriosCtrlCmdCommand clone = new ArSetTriosCtrlCmdCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }

    /// <summary>
    /// Implementation of CalroVex ArGetTriosCtrlCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetTriosCtrlCmdCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetTriosCtrlCommand object.
        /// </summary>
        public ArGetTriosCtrlCmdCommand()
            : base(CMD_GET | CMD_PASSTHRU_TRIOS_CONTRL_CMD, InstrumentCommandType.Get, "ArGetTriosCtrlCmdCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ("ArGetTriosCtrlCmdCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            // Nothing but the base state is copied, since this class adds no fields.
            ArGetTriosCtrlCmdCommand clone = new ArGetTriosCtrlCmdCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

    }

    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting TriosCtrlCmd information from the instrument.
    /// </summary>
    public class ArGetTriosCtrlCmdResponse : ArGetMercuryResponse
    {
        #region Enumeration
        /// <summary>
        /// Enumeration to define the Control Commands while the instrument is setting up.
        /// </summary>
        public enum ArControlCommand : int
        {
            /// <summary>
            /// Undefined control command.
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// Control command to move head carriage to alignment position.
            /// </summary>
            ToHeadAlignmentPosition = 0,

            /// <summary>
            /// setup command end marker
            /// </summary>
            CommandEnd,
            HeadGoToPrefAlign = ToHeadAlignmentPosition,
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Control Command that the instrument gives before the Headcarriage is moved. 
        /// </summary>
        public ArControlCommand ControlCommand { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The raw Int32 is range-checked before the cast, so an unexpected code never becomes
            // an undefined enum value.
            int val = reader.ReadInt32();
            // Only 0 and 1 (CommandEnd) are accepted; anything from -1 down, or above 1, becomes
            // Unknown.
            if (val <= (int)ArControlCommand.Unknown || val > (int)ArControlCommand.CommandEnd)
            {
                this.ControlCommand = ArControlCommand.Unknown;
            }
            else
            {
                ControlCommand = (ArControlCommand)val;
            }
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            // This shows the enum name, such as "ToHeadAlignmentPosition".
            return ControlCommand.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            General.CheckParameter.ForNull(o, "o");
            ArGetTriosCtrlCmdResponse rhs = o as ArGetTriosCtrlCmdResponse;
            General.CheckParameter.ForAsFailure(rhs, "rhs");
            ControlCommand = rhs.ControlCommand;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetTriosCtrlCmdResponse clone = new ArGetTriosCtrlCmdResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

    }
}
