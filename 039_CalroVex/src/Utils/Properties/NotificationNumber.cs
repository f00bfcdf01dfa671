/*
 * Numeric notification codes grouped in ranges. 10450–10456 cover document save and disk space
 * failures, 10460–10465 PDF printer failures, and 10470–10474 idle, print, paint and firmware
 * upgrade cases. 10490–10497 cover file, directory, library path and batch analysis failures, and
 * 16000–16002 touchscreen and gap reading. ScriptingUserNotifyBase is a base that other codes add
 * to; NotifyBreadCrumb, for instance, sends 15000 + 513 = 15513. Codes are not declared in numeric
 * order and some numbers in a range, such as 10462, are not used here, so scan the whole list
 * before adding one.
 */
namespace CalroVex.Utils.Properties
{
    public class NotificationNumber
    {
        public const ushort NotifyFailedDocSaveCopy = 10450;
        public const ushort NotifyFailedDocSaveMoveRename = 10451;
        public const ushort NotifyFailedDocSaveDeleteTemporary = 10452;
        public const ushort NotifyFailedDocSaveDeleteLocalTemporary = 10453;
        public const ushort NotifyFailedDocSaveRevertSuccess = 10454;
        public const ushort NotifyFailedDocSaveRevertFailed = 10455;
        public const ushort NotifyFailedGetSpaceAvailable = 10456;
        public const ushort NotifyIdleCallFailed = 10470;
        public const int NotifyOptionsPrintFailed = 10471;
        public const ushort NotifyRangeControlBackgroundPaint = 10472;
        public const ushort NotifyRangeControlPaint = 10473;
        public const ushort NotifyFirmwareUpgradeNone = 10474;
        public const ushort NotifyNovaPdfInitializeFailed = 10460;
        public const ushort NotifyNovaPdfPrintFailed = 10461;
        public const ushort NotifyNovaPdfCompleteFailed = 10463;
        public const ushort NotifyNovaPdfFailedRemovePrinter = 10464;
        public const ushort NotifyNovaPdfFailedAccessFile = 10465;
        public const ushort NotifyFailNotEnoughDiskSpace = 10490;
        public const ushort NotifyFailCannotWiteFile = 10491;
        public const ushort NotifyFailCreateDirectory = 10492;
        public const ushort NotifyFailAddPathToLibraryLimitReached = 10493;
        public const ushort NotifyFailAddPathToLibrary = 10494;
        public const ushort NotifyFailAddPathToLibraryComError = 10495;
        public const ushort NotifyFailAddPathToLibraryBackground = 10496;
        public const ushort NotifyAnalysisBatchFailed = 10497;
        public const ushort ScriptingUserNotifyBase = 15000;
        public const ushort NotifySuppressDialogRunningTouchscreenMode = 16000;
        public const ushort NotifyBqrTouchscreenLink = 16001;
        public const ushort NotifyFailedToReadGap = 16002;
    }
}
