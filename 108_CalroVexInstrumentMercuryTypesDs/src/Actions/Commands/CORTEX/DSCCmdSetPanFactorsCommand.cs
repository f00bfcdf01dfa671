namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdSetPanFactorsCommand
    /// Set the current pan factors to the DSC interface.
    /// Response returns a status indicating whether or not the pan factors were set.
    /// </summary>
    public class DSCCmdSetPanFactorsCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the DSCCmdSetPanFactorsCommand class.
        /// </summary>
        public DSCCmdSetPanFactorsCommand()
            : base(16842758u,
                InstrumentCommandType.Action,
                "DSCCmdSetPanFactorsCommand")
        {
        }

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
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The four factors go out in a fixed order: sample, adjusted sample, reference,
            // adjusted reference. This gives a 16-byte payload after the header.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(SamplePanFactor);
            writer.Write(AdjustedSamplePanFactor);
            writer.Write(ReferencePanFactor);
            writer.Write(AdjustReferencePanFactor);
        }

        /// <summary>
        /// Returns string representation of the DSCCmdSetPanFactorsCommand.
        /// </summary>
        /// <returns>String indicating DSCCmdSetPanFactorsCommand.</returns>
        public override string ToString()
        {
            return "DSCCmdSetPanFactorsCommand";
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdSetPanFactorsCommand cmd = o as DSCCmdSetPanFactorsCommand;
            CheckParameter.ForAsFailure(cmd);
            SamplePanFactor = cmd.SamplePanFactor;
            AdjustedSamplePanFactor = cmd.AdjustedSamplePanFactor;
            ReferencePanFactor = cmd.ReferencePanFactor;
            AdjustReferencePanFactor = cmd.AdjustReferencePanFactor;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdSetPanFactorsCommand command = new DSCCmdSetPanFactorsCommand();
            command.CopyFrom(this);
            return command;
        }

        #endregion Public Methods
    }
}
