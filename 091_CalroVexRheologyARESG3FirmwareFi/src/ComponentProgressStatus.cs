namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared
{
    // This enumerated status code is a disparate chained state machine status code that permits the event handler
    // of progress state change notifications to help differentiate the stage of firmware being performed by
    // the instrument itself.  The names of the codes are self-explanatory at this time and are a replication or
    // representation of the internal instrument firmware state of the instrument.
    public enum ComponentProgressStatus
    {
        /// <summary>
        /// Unknown is the first member, so it is also the default value of this enum.
        /// </summary>
        Unknown,

        /// <summary>
        /// The Manifest, Component and Finalize groups each follow the same pattern of in progress,
        /// success and failure. Code that tests stage boundaries depends on this member order.
        /// </summary>
        ManifestUploadInProgress,

        ManifestUploadSuccess,

        ManifestUploadFailure,

        ComponentUploadInProgress,

        ComponentUploadSuccess,

        ComponentUploadFailure,

        ComponentApplyingInProgress,

        ComponentAppliedSuccess,

        ComponentAppliedFailure,

        Finalizing,

        FinalizeSuccess,

        FinalizeFailure
    }
}
