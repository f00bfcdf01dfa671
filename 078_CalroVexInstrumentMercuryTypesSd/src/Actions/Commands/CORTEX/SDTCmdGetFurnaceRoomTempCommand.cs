namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    using CalroVex.CommonComponents.General;
    using System.IO;
    using CalroVex.MercuryDeviceSupport;
    using System;

    #region SDTCmdGetFurnaceRoomTempCommand class

    /// <summary>
    /// A command send to the instrument to to get the temperature in the Furnace Room
    /// </summary>
    public class SDTCmdGetFurnaceRoomTempCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetFurnaceRoomTempCommand class.
        /// </summary>
        public SDTCmdGetFurnaceRoomTempCommand() : base(50343955u,
            InstrumentCommandType.GetProperty,
            nameof(SDTCmdGetFurnaceRoomTempCommand))
        { }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetFurnaceRoomTempCommand);
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            SDTCmdGetFurnaceRoomTempCommand command = new SDTCmdGetFurnaceRoomTempCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }
    #endregion

    #region SDTCmdGetFurnaceRoomTempResponse class

    /// <summary>
    /// This is the response to a request to get the Furnace Room Temperature from the instrument.
    /// </summary>
    public class SDTCmdGetFurnaceRoomTempResponse : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetFurnaceRoomTempResponse class.
        /// </summary>
        public SDTCmdGetFurnaceRoomTempResponse()
        {
            // A fresh GUID is made here, and reading from the instrument replaces it.
            this.GUID = Guid.NewGuid();
        }

        /// <summary>
        /// This is the definition of the Globally Unique Identifier (GUID) for this calibration.
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Uncorrected Measured furnace room temperature;
        /// </summary>       
        public float MeasuredTemperature { get; set; }

        /// <summary>
        /// Corrected Room Temp
        /// </summary>
        public float CorrectTemperature { get; set; }

        /// <summary>Read a byte encoded structure and populate this object.</summary>
        /// <param name="reader">Contains the encoded buffer.</param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The reply holds GUID, corrected temperature, then measured temperature; the
            // corrected value comes first, which is the opposite order to the properties.
            base.ReadFromBinary(reader, instrumentVersion);
            this.GUID = new Guid(reader.ReadBytes(16));
            this.CorrectTemperature = reader.ReadSingle();
            this.MeasuredTemperature = reader.ReadSingle();
            // Unlike the calibration replies, the time applied is read whatever the instrument
            // version, so every reply must include these eight bytes.
            DateTime tempDateTime = DateTime.FromBinary(reader.ReadInt64());
            this.TimeApplied = tempDateTime;
        }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetFurnaceRoomTempResponse);
        }

        /// <summary>Copies the contents of another response into this response</summary>
        /// <param name="o">Response to copy from.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SDTCmdGetFurnaceRoomTempResponse response = o as SDTCmdGetFurnaceRoomTempResponse;
            CheckParameter.ForAsFailure(response);

            // Every field is a value type, so this copy shares nothing with the source.
            this.CorrectTemperature = response.CorrectTemperature;
            this.GUID = response.GUID;
            this.MeasuredTemperature = response.MeasuredTemperature;
            this.TimeApplied = response.TimeApplied;
        }

        /// <summary>Clone the response.</summary>
        /// <returns>A duplicate response.</returns>
        public override object Clone()
        {
            // The constructor's new GUID is overwritten by the one from the source.
            SDTCmdGetFurnaceRoomTempResponse response = new SDTCmdGetFurnaceRoomTempResponse();
            response.CopyFrom(this);
            return response;
        }

        public DateTime TimeApplied { get; set; }
    }
    #endregion

}
