/*
 * Plugs the TRIOS setup into the generic wizard host: its two factory overrides return the
 * MainView window and an InstallerViewModel built from this application, its dispatcher and the
 * supplied message box service.
 */
using System.Windows;
using CalroVex.BootstrapperUI.Bootstrapper;
using CalroVex.BootstrapperUI.Interfaces;
using CalroVex.BootstrapperUI.ViewModel;
using CalroVex.BootstrapperUI.Views;

namespace CalroVex.BootstrapperUI
{
    public class InstallerApplication : InstallerWizardApplication
    {
        public InstallerApplication()
        { }

        protected override Window CreateWizardView()
        {
            return new MainView();
        }

        protected override InstallerWizardViewModel CreateWizardViewModel(IMessageBoxService messageBoxService)
        {
            return new InstallerViewModel(this, BootstrapperDispatcher, messageBoxService);
        }
    }
}
