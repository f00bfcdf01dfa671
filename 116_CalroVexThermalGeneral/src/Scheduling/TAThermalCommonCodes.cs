using CalroVex.ThermalResources;

namespace CalroVex.ThermalGeneral.Scheduling
{
    /// <summary>
    /// Notification numbers the schedule list reports under.
    /// </summary>
    internal enum TAThermalCommonCodes
    {
        SAVE_SCHELIST_FAILED = NotificationNumber.NotifyFailedToSaveScheduleSequenceList,
        LOAD_SCHELIST_FAILED = NotificationNumber.NotifyFailedToLoadScheduleSequenceList,
        LOAD_SCHEDULE_SEQUENCE = NotificationNumber.NotifyLoadingScheduledSequence,
        LOAD_SCHEDULE_SEQUENCE_FAILED = NotificationNumber.NotifyLoadingScheduleSequenceFailed,
        START_SCHEDULE_SEQUENCE = NotificationNumber.StartScheduledSequence,
        Failed_To_Start_Sequence = NotificationNumber.StartScheduledSequenceFailed,
        START_AUTOWEIGHT_CAL_FAILED = NotificationNumber.NotifyFailedToStartScheduledWeightCal,
        START_AUTOWEIGHT_VERIFY_FAILED = NotificationNumber.FailedScheduledAutoWeightVerification,
        WRITE_SCHEDULE_LOG_FAILED = NotificationNumber.WRITE_SCHEDULE_LOG_FAILED
    }
}
