/*
 * Hosts the installer's WPF user interface inside the Burn bootstrapper, whose engine calls Run.
 * Run logs unhandled exceptions from the app domain and the UI dispatcher, requests detection and
 * checks the display mode. For full or passive display it creates the window and view model
 * through the abstract factory methods and links them. Otherwise it builds a view model with a
 * message box service that shows nothing. It then pumps the dispatcher until shutdown and tells
 * the engine to quit with code 0.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using CalroVex.BootstrapperUI.Interfaces;
using CalroVex.BootstrapperUI.Services;
using CalroVex.BootstrapperUI.ViewModel;

namespace CalroVex.BootstrapperUI.Bootstrapper
{
    public abstract class InstallerWizardApplication : BootstrapperApplication
    {
        /// <summary>
        /// Set in Run to the dispatcher of the thread Run executes on, and exposed statically for
        /// use outside this class.
        /// </summary>
        public static Dispatcher BootstrapperDispatcher { get; private set; }

        protected override void Run()
        {
            try
            {
                this.Engine.Log(LogLevel.Verbose, "**Launching TRIOS Installer Wizard**");

                BootstrapperDispatcher = Dispatcher.CurrentDispatcher;

                // Both handlers only log; they do not stop the exception from being raised.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((s, args) =>
                {
                    this.Engine.Log(LogLevel.Error, string.Format("Critical bootstrapper exception: {0}", args.ExceptionObject));
                });

                BootstrapperDispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler((s, args) =>
                {
                    this.Engine.Log(LogLevel.Error, string.Format("Critical bootstrapper exception: {0}", args.Exception));
                });

                var cmd = this.Command;

                this.Engine.Detect();

                // Only these two modes show a window; any other display mode takes the silent
                // branch below.
                if ((cmd.Display == Display.Full) || (cmd.Display == Display.Passive))
                {
                    var wizardView = CreateWizardView();
                    IMessageBoxService messageBoxService = new MessageBoxService(wizardView);

                    var viewModel = CreateWizardViewModel(messageBoxService);
                    
                    wizardView.DataContext = viewModel;
                    // The view model can veto closing: when RequestClose returns false, the close
                    // is cancelled and the window stays open.
                    wizardView.Closing += new System.ComponentModel.CancelEventHandler((s, e) =>
                    {
                        if (viewModel.RequestClose() == false)
                        {
                            e.Cancel = true;
                        }
                    });
                    // Shutting down the dispatcher is what ends Dispatcher.Run below, so closing
                    // the window lets Run continue to Engine.Quit.
                    wizardView.Closed += (s, e) => BootstrapperDispatcher.InvokeShutdown();

                    wizardView.Show();
                }
                else
                {
                    // Create silent mode view model
                    var viewModel = CreateWizardViewModel(NullMessageBoxService.Default);
                }

                // Blocks here, processing dispatcher messages until InvokeShutdown is called.
                Dispatcher.Run();
            }
            catch (Exception ex)
            {
                this.Engine.Log(LogLevel.Error, string.Format("Critical bootstrapper exception: {0}", ex));
                // After logging, the exception is rethrown, so Engine.Quit is not reached on this
                // path.
                throw;
            }

            this.Engine.Quit(0);
            this.Engine.Log(LogLevel.Verbose, "Exiting custom WPF UI.");
        }

        /// <summary>
        /// Subclasses supply the concrete window; Run sets its DataContext and close handlers.
        /// </summary>
        protected abstract Window CreateWizardView();

        /// <summary>
        /// Subclasses build the view model; the service passed in decides whether prompts reach the
        /// user.
        /// </summary>
        protected abstract InstallerWizardViewModel CreateWizardViewModel(IMessageBoxService messageBoxService);
    }
}
