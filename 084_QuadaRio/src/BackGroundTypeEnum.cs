namespace QuadaRio
{
    /// <summary>
    /// QuadaRio界面背景枚举
    /// </summary>
    public enum BackGroundTypeEnum
    {
        /// <summary>
        /// Unknown is 0, so an unassigned value of this enum reads as Unknown.
        /// </summary>
        Unknown = 0,            //未知
        Disconnected = 1,       //断开连接
        Available = 2,          //可用
        ConnectedAlready = 3,   //已连接
        PermanentOffline = 4,   //永久离线
    }
}
