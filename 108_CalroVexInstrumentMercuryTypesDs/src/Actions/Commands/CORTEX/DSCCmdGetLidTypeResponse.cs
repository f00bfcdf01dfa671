namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdGetLidTypeResponse
    /// Gets the current lid type from the DSC interface.
    /// </summary>
    public class DSCCmdGetLidTypeResponse : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the DSCCmdGetLidTypeResponse class.
        /// </summary>
        public DSCCmdGetLidTypeResponse()
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the LidType.
        /// </summary>
        /// <value>The LidType.</value>
        public MercuryLidTypeEnum LidType { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The lid type is read as a 32-bit unsigned value and cast without validation, so
            // undefined values pass through.
            LidType = ((MercuryLidTypeEnum)reader.ReadUInt32());
        }

        /// <summary>
        /// Returns string representation of the DSCCmdGetLidTypeResponse.
        /// </summary>
        /// <returns>String indicating DSCCmdGetLidTypeResponse.</returns>
        public override string ToString()
        {
            return "DSCCmdGetLidTypeResponse";
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            // The base fields are copied before the null and type checks.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCCmdGetLidTypeResponse response = o as DSCCmdGetLidTypeResponse;
            CheckParameter.ForAsFailure(response);
            LidType = response.LidType;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdGetLidTypeResponse response = new DSCCmdGetLidTypeResponse();
            response.CopyFrom(this);
            return response;
        }

        #endregion Private Methods
    }
}
