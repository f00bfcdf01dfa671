namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// Notification ids of script notifications. Script notification codes are offset by 15000
    /// (FirstException), the same offset the PyNotifyId_ messages use; UserCommandComplete is the
    /// message of a user script's own notification (PyNotifyId ScriptNotify, 7).
    /// </summary>
    public enum ExceptionId
    {
        UserCommandComplete = 7,
        FirstException = 15000
    }
}
