// Stand-in for the novaPDF printer driver's COM type library (Interop.novapiLib): the options
// object the driver registers. The real object comes from the installed driver through COM; this
// is only the interface the project's PDF printing code calls on it.
namespace Interop.novapiLib
{
    /// <summary>Options object of the PDF printer driver: printers, profiles, options and events.</summary>
    public interface NovaPdfOptions
    {
        void AddNovaPrinter(string printerName);

        void DeleteNovaPrinter(string printerName, int publicProfile);

        void RegisterLicenseKey(string owner, string key, string application);

        void RegisterEventWindow(int windowHandle);

        void RegisterNovaEvent(string eventName);

        /// <summary>Waits up to <paramref name="timeoutMs"/> for a registered event; 0 in
        /// <paramref name="eventReceived"/> means it arrived.</summary>
        void WaitForNovaEvent(int timeoutMs, out int eventReceived);

        void SetDefaultPrinter();

        void RestoreDefaultPrinter();

        void StartUpdateProfiles();

        void EndUpdateProfiles();

        void GetActiveProfile(out string profileName, out int profileType);

        void SetActiveProfile(string profileName, int publicProfile);

        void AddProfile(string profileName, int publicProfile);

        void CopyProfile(string sourceProfileName, string newProfileName, int publicProfile);

        void SetOptionString2(string option, string value, string profileName, int publicProfile);

        void SetOptionLong2(string option, int value, string profileName, int publicProfile);
    }
}
