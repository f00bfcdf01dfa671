namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    #region SDTCmdGetInitialRefWeightCommand

    /// <summary>
    /// A command send to the instrument to get the initial reference weight
    /// </summary>
    public class SDTCmdGetInitialRefWeightCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetInitialRefWeightCommand class.
        /// </summary>
        public SDTCmdGetInitialRefWeightCommand() : base(50331663u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetInitialRefWeightCommand))
        { }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetInitialRefWeightCommand);
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            // Declared as MercuryCommand, yet the type check still compares the runtime types of
            // the new and current instance.
            MercuryCommand command = new SDTCmdGetInitialRefWeightCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }
    #endregion

    #region SDTCmdGetInitialRefWeightResponse

    /// <summary>
    /// This is the response to a request to get the initial reference weight.
    /// </summary>
    public class SDTCmdGetInitialRefWeightResponse : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetInitialRefWeightResponse class.
        /// </summary>
        public SDTCmdGetInitialRefWeightResponse()
        { }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Gets the weight_mg in milligrams.
        /// </summary>
        /// -------------------------------------------------------------------
        public float Weight_mg
        {
            get;
            set;
        }

        /// <summary>Read a byte encoded structure and populate this object.</summary>
        /// <param name="reader">Contains the encoded buffer.</param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The weight is read as a single 4-byte float straight after the header; the property
            // is treated as milligrams.
            this.Weight_mg = reader.ReadSingle();
        }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetInitialRefWeightResponse);
        }

        /// <summary>Copies the contents of another response into this response</summary>
        /// <param name="o">Response to copy from.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SDTCmdGetInitialRefWeightResponse other = o as SDTCmdGetInitialRefWeightResponse;
            CheckParameter.ForAsFailure(other);

            // Only the weight is copied here; the header is copied by the base class.
            this.Weight_mg = other.Weight_mg;
        }

        /// <summary>Clone the response.</summary>
        /// <returns>A duplicate response.</returns>
        public override object Clone()
        {
            SDTCmdGetInitialRefWeightResponse response = new SDTCmdGetInitialRefWeightResponse();
            response.CopyFrom(this);
            return response;
        }
    }
    #endregion 

}
