/*
 * Lists the wizard's page identifiers and the three outcomes of an install run, which have the
 * fixed numeric values 0, 1 and 2.
 */
namespace CalroVex.BootstrapperUI.Bootstrapper
{
    public enum WizardPage
    {
        Welcome,
        LicenseAgreement,
        CustomerInformation,
        DestinationFolder,
        ReadyToInstall,
        ReadyToUninstall,
        Progress,
        Done,
        Modify,
        None
    }

    public enum InstallResult
    {
        Success = 0,
        Failed = 1,
        Cancelled = 2
    }
}
