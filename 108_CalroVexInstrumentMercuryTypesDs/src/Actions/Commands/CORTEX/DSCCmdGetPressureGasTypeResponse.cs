namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Response obtained from the interface
    /// </summary>
    public class DSCCmdGetPressureGasTypeResponse : MercuryResponse
    {
        /// <summary>
        /// This is the gas type read from the instrument.
        /// </summary>
        public DscPressureGasTypesEnum PressureGasType { get; set; }

        /// <summary>
        /// Read from binary
        /// </summary>
        /// <param name="reader">BinaryReader to read from</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // base.ReadFromBinary is not called, so the first 4 bytes the reader supplies are
            // taken as the gas type.
            this.PressureGasType = (DscPressureGasTypesEnum)reader.ReadInt32();
        }

        /// <summary>
        /// Printable string representation
        /// </summary>
        /// <returns>String representation of the DSCCmdGetPressureGasTypeResponse instance</returns>
        public override string ToString()
        {
            return "Pressure Gas Type = " + Enum.GetName(typeof(DscPressureGasTypesEnum), this.PressureGasType);
        }

        #region Private Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCCmdGetPressureGasTypeResponse command = o as DSCCmdGetPressureGasTypeResponse;
            CheckParameter.ForAsFailure(command);
            this.PressureGasType = command.PressureGasType;
        }

        /// <summary>
        /// Clone returns a new response whose gas type and base fields are copied from this one.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetPressureGasTypeResponse command = new DSCCmdGetPressureGasTypeResponse();
            command.CopyFrom(this);
            return command;
        }

        #endregion
    }
}
