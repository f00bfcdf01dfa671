namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdGetPanFactorsResponse
    /// Gets the current pan factors from the DSC interface.
    /// Response returns a structure of the pan factors.
    /// </summary>
    public class DSCCmdGetPanFactorsResponse : MercuryResponse
    {

        #region Public Properties

        /// <summary>
        /// Gets or sets the SamplePanFactor.
        /// </summary>
        public float SamplePanFactor { get; set; }

        /// <summary>
        /// Gets or sets the AdjustedSamplePanFactor.
        /// </summary>
        public float AdjustedSamplePanFactor { get; set; }

        /// <summary>
        /// Gets or sets the ReferencePanFactor.
        /// </summary>
        public float ReferencePanFactor { get; set; }

        /// <summary>
        /// Gets or sets the AdjustReferencePanFactor.
        /// </summary>
        public float AdjustReferencePanFactor { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The read order must mirror DSCCmdSetPanFactorsCommand.WriteToBinary. A short payload
        /// throws at the first missing 4 bytes.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The fields are assigned one by one, so if a read fails the earlier factors hold new
            // values and the later ones hold old values.
            SamplePanFactor = reader.ReadSingle();
            AdjustedSamplePanFactor = reader.ReadSingle();
            ReferencePanFactor = reader.ReadSingle();
            AdjustReferencePanFactor = reader.ReadSingle();
        }

        /// <summary>
        /// Returns string representation of the DSCCmdGetPanFactorsResponse.
        /// </summary>
        /// <returns>String indicating DSCCmdGetPanFactorsResponse.</returns>
        public override string ToString()
        {
            return "DSCCmdGetPanFactorsResponse";
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCCmdGetPanFactorsResponse response = o as DSCCmdGetPanFactorsResponse;
            CheckParameter.ForAsFailure(response);
            SamplePanFactor = response.SamplePanFactor;
            AdjustedSamplePanFactor = response.AdjustedSamplePanFactor;
            ReferencePanFactor = response.ReferencePanFactor;
            AdjustReferencePanFactor = response.AdjustReferencePanFactor;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdGetPanFactorsResponse response = new DSCCmdGetPanFactorsResponse();
            response.CopyFrom(this);
            return response;
        }

        #endregion Private Methods
    }
}
