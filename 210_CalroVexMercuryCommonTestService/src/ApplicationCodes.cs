using CalroVex.ThermalResources;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Notification numbers the test service logs its sequence-file errors under.
    /// </summary>
    public enum ApplicationErrorCodes
    {
        ErrorLoadingQueueFile = NotificationNumber.FailedToLoadSequenceFromFile,
        ErrorSavingSequenceFile = NotificationNumber.FailedToSaveSequenceFileToDisk
    }

    /// <summary>
    /// Notification numbers the test service logs its sequence-file information under.
    /// </summary>
    public enum ApplicationInfoCodes
    {
        StatusInfo = NotificationNumber.SaveSequenceFile
    }

    /// <summary>
    /// Notification numbers of the test service's own errors.
    /// </summary>
    public enum ErrorNotifications : ushort
    {
        InternalSoftwareNoticeError = NotificationNumber.NotifyGenericExceptionWhenSendProcedureToRunningQueue
    }
}
