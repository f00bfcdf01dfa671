using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting the FastTrack load page button press from the instrument.
    /// </summary>
    public class ArGetFastTrackLoadPageButtonPressedResponse : ArGetMercuryResponse
    {
        #region Public Properties
        /// <summary>
        /// Active text for the block.
        /// </summary>
        public int ButtonPressed { get; set; }

        /// <summary>
        /// Suggested temperature to be used during setup.
        /// </summary>
        public double Temperature { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The order must match the setter: an Int32 button number, then an 8-byte double
            // temperature.
            ButtonPressed = reader.ReadInt32();
            Temperature = reader.ReadDouble();
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            // Temperature is left out of this text.
            return string.Format("Button pressed: {0}",ButtonPressed);
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            ArGetFastTrackLoadPageButtonPressedResponse rhs = o as ArGetFastTrackLoadPageButtonPressedResponse;
            CheckParameter.ForAsFailure(rhs, "rhs");
            ButtonPressed = rhs.ButtonPressed;
            Temperature = rhs.Temperature;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetFastTrackLoadPageButtonPressedResponse clone = new ArGetFastTrackLoadPageButtonPressedResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
