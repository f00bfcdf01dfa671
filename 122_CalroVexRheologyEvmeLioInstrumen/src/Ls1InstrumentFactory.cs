/*
 * Builds an Ls1Instrument from access settings, giving it the application's variables manager,
 * preferences, logger and current user, plus a new multi-file sync tracker. Offline settings pass
 * a null comms factory, so the instrument never polls. Otherwise the factory lambda creates a new
 * HTTP client for the captured address and port each time it is called, and logs through
 * Ls1LoggerAdapter.
 */
using System;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public static class Ls1InstrumentFactory
    {
        public static IInstrument CreateInstrument(INST_ACCESS instAccess, ILs1AppViewFactory appViewFactory)
        {
            // Ensure the static variables loader is initialized before any variables are loaded
            ElectroForceVariablesLoader.Instance.EnsureLoaded();
            
            // Address and port are copied into locals, so the comms lambda captures these values
            // and not instAccess itself.
            string ipString = instAccess.dotIP;
            int port = instAccess.portNo;
            
            var loggedInUser = App.GetCurrentUserName();
            var syncTracker = new global::ElectroForce.FileSyncing.Tracking.MultiSyncTracker((IDocViewApp)App, (INotifyable2)App);
            if (instAccess.offline)
            {
                MainAppNotify.NotifyNoDialogDebug("Ls1InstrumentFactory.CreateInstrument: OFFLINE instrument created.");
                return new Ls1Instrument(CalroVex.CommonComponents.Variables.VariablesManager.Instance, App.Prefs, (INotifyable2)App, appViewFactory, loggedInUser, createComms: null, syncTracker: syncTracker);
            }

            MainAppNotify.NotifyNoDialogDebug("Ls1InstrumentFactory.CreateInstrument: ONLINE instrument created.");
            return new Ls1Instrument(CalroVex.CommonComponents.Variables.VariablesManager.Instance, App.Prefs, (INotifyable2)App, appViewFactory, loggedInUser, 
                () =>
                {
                    // The client's base URI is plain HTTP, built from the captured host and port.
                    var uriBuilder = new UriBuilder("http", ipString, port);

                    var httpClient = new CalroVex.Rheology.EvmeLio.Ls1ClientComms.Ls1HttpClient(new Ls1LoggerAdapter((INotifyable2)App), uriBuilder.Uri);
                    return httpClient;
                },
                syncTracker);
        }
    }
}
