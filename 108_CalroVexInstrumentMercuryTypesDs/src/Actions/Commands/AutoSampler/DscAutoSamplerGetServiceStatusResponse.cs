namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.InstrumentMercuryTypesDsc.Statuses;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Obtains the AutoSampler service status from the instrument
    /// </summary>
    public class DscAutoSamplerGetServiceStatusResponse : MercuryResponse
    {
        /// <summary>
        /// Gets or sets the DSC Auto sampler's service status
        /// </summary>
        public DscASamplerServiceStatus ServiceStatus { get; set; } = new DscASamplerServiceStatus();

        /// <summary>
        /// Creates a new DscAutoSamplerGetServiceStatusResponse
        /// </summary>
        public DscAutoSamplerGetServiceStatusResponse() { }

        
        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The status object parses its own layout from the bytes that follow the base header.
            ServiceStatus.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Returns string representation of the DscAutoSamplerGetServiceStatusResponse.
        /// </summary>
        /// <returns>String indicating DscAutoSamplerGetServiceStatusResponse.</returns>
        public override string ToString()
        {
            return "DscAutoSamplerGetServiceStatusResponse";
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DscAutoSamplerGetServiceStatusResponse o2 = o as DscAutoSamplerGetServiceStatusResponse;
            CheckParameter.ForAsFailure(o2);
            // The status reference is shared, not copied, so a clone and its source see the same
            // status object.
            ServiceStatus = o2.ServiceStatus;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DscAutoSamplerGetServiceStatusResponse command = new DscAutoSamplerGetServiceStatusResponse();
            command.CopyFrom(this);
            return command;
        }
    }
}
