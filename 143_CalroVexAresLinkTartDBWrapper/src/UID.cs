namespace CalroVex.AresLink
{
    /// <summary>
    /// User ids of an instrument connection. IsMaster is the application user level that may take
    /// the master connection from another user (the Master user level).
    /// </summary>
    public enum UID
    {
        IsMaster = (int)CalroVex.Utils.UserLevels.Master
    }
}
