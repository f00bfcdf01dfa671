/*
 * Holds the string names of debug menu commands as constants, one per command, each equal to its
 * own field name.
 */
namespace Trios
{
    public static class DebugMenuCmdList
    {
        #region Fields 

        public const string SpeedTestStart = "SpeedTestStart";
        public const string SpeedTestStop = "SpeedTestStop";
        public const string ChangeZoneName = "ChangeZoneName";
        public const string ViewContextManager = "ViewContextManager";
        public const string BulkSaveAsUA = "BulkSaveAsUA";
        public const string ButtonlessNotification = "ButtonlessNotification";
        public const string FormsTesterStart = "FormsTesterStart";

        /// <summary>
        /// Being const, these values are copied into referencing assemblies when compiled.
        /// </summary>
        public const string DumpVariables = "DumpVariables";

        #endregion Fields 
    }
}
