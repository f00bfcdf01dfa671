using CalroVex.ThermalResources;

namespace CalroVex.InstrumentTriosMercuryTGA.AutoCalClasses
{
    /// <summary>
    /// Notification numbers the TGA auto calibrations report with, taken from NotificationNumber
    /// (the numbers DtaAutoCal reports with for the same messages).
    /// </summary>
    public enum WarningTraceDefs : ushort
    {
        Message = NotificationNumber.AutoCalAboutToPerform,
        AutoCalibration = NotificationNumber.AutoCalBadAnalysis,
        CurieVerificationFailed = NotificationNumber.NotifyTGACurieVerificationFailed,
    }
}
