using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetMercuryCommand for reporting a button press on the FastTrack load page.
    /// </summary>
    public class ArSetFastTrackLoadPageButtonPressedCommand : ArSetMercuryCommand
    {
        #region Public Properties
        /// <summary>
        /// By convention button 1 is 1 and button2 is 2
        /// </summary>
        public int ButtonPressed { get; set; }


        /// <summary>
        /// Temperature whereby the sender of the message ("Continue to initial conditions) indicates it's estimate of the current temperature as a convenience for the receiver.
        /// </summary>
        public double Temperature { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Create ArSetFastTrackLoadPageButtonPressedCommand object.
        /// </summary>
        public ArSetFastTrackLoadPageButtonPressedCommand()
            : base(CMD_ACT | CMD_FASTTRACK_LOAD_PAGE_BUTTON_PRESSED, InstrumentCommandType.Set,
                  "ArSetFastTrackLoadPageButtonPressedCommand")
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Implementation of IInstrumentMessage interface method WriteToBinary.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer,
            int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The payload is an Int32 button number (1 or 2 by convention) followed by an 8-byte
            // IEEE double, 12 bytes in all.
            writer.Write((Int32)ButtonPressed);
            writer.Write(Temperature);

        }

        /// <summary>
        /// Overriden Object ToString().
        /// </summary>
        public override string ToString()
        {
            // Temperature is not shown in this text.
            return "ArSetFastTrackLoadPageButtonPressedCommand " + ButtonPressed.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CommonComponents.General.CheckParameter.ForNull(o, "o");
            ArSetFastTrackLoadPageButtonPressedCommand rhs = o as ArSetFastTrackLoadPageButtonPressedCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(rhs, "rhs");
            ButtonPressed = rhs.ButtonPressed;
            Temperature = rhs.Temperature;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArSetFastTrackLoadPageButtonPressedCommand clone = new ArSetFastTrackLoadPageButtonPressedCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
