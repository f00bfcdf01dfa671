namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    /// <summary>
    /// AppNotifyCodes ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum AppNotifyCodes
    {
        RamanAccessoryOmvDoesNotExist = 0,
        StartCollectRamanSeriesFailed1 = 1,
        RamanAccessoryOnlySingle = 2,
        UsbFindError = 3,
        UsbGetAttachedDeviceError = 4,
        UsbMonitorDebug = 5,
        UsbEnumerateError = 6,
        UsbDeviceInfoError = 7,
    }
}
