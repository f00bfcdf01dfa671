namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>
    /// Notification codes of the lid messages, the thermal notification numbers of the same
    /// messages.
    /// </summary>
    public static class TestMessages
    {
        public const int OpenTheAutoSamplerLidIgnored = global::CalroVex.ThermalResources.NotificationNumber.LidOpenPressedBelowAmbient;
        public const int OpenTheAutoSamplerLidWhileControlling400c = global::CalroVex.ThermalResources.NotificationNumber.LidOpenedAbove400C;
    }
}
