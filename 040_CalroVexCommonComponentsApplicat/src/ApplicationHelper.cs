/*
 * Static accessors that expose the running application object, MainApp.App, through the service
 * interfaces it may implement. Each getter does an as-cast, hands the result to CheckParameter to
 * report a failed cast, and returns the cast value. Some getters chain: Instrument goes through
 * HasInstrument, VariablesHandler through VariablesApp, and VariablePreferences through
 * VariablesHandler, each adding a null check on the next object it reads. Nothing is cached, so
 * every call reflects the current MainApp.App.
 */
using DC = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ApplicationSupport
{
    public static class ApplicationHelper
    {
        public static ICmdConsumer CommandConsumer
        {
            get
            {
                // This is the pattern for the getters below; the label string only names the
                // failed cast in the check's report.
                var consumer = MainApp.App as ICmdConsumer;
                CheckParameter.ForAsFailure(consumer, "app as ICmdConsumer");
                return consumer;
            }
        }

        public static ICommandRouter CommandRouter
        {
            get
            {
                var router = MainApp.App as ICommandRouter;
                CheckParameter.ForAsFailure(router, "app as ICommandRouter");
                return router;
            }
        }

        public static IOptionsHost OptionsHost
        {
            get
            {
                var host = MainApp.App as IOptionsHost;
                CheckParameter.ForAsFailure(host, "app as IOptionsHost");
                return host;
            }
        }

        public static DC.IHasInstrument AppInstrumentSupport
        {
            get
            {
                var appInstrumentSupport = MainApp.App as DC.IHasInstrument;
                CheckParameter.ForAsFailure(appInstrumentSupport, "app as IHasInstrument");
                return appInstrumentSupport;
            }
        }

        public static IXAMLSupportApp XamlSupport
        {
            get
            {
                var xamlSupport = MainApp.App as IXAMLSupportApp;
                CheckParameter.ForAsFailure(xamlSupport, "app as IXAMLSupportApp");
                return xamlSupport;
            }
        }

        public static IStatusBarHost StatusBarHost
        {
            get
            {
                var statusBarHost = MainApp.App as IStatusBarHost;
                CheckParameter.ForAsFailure(statusBarHost, "app as IStatusBarHost");
                return statusBarHost;
            }
        }

        public static IDocViewApp DocViewApp
        {
            get
            {
                var docViewApp = MainApp.App as IDocViewApp;
                CheckParameter.ForAsFailure(docViewApp, "app as IDocViewApp");
                return docViewApp;
            }
        }

        public static DC.IGeometryManager GeometryManager
        {
            get
            {
                var geoApp = MainApp.App as DC.IGeometryApp;
                CheckParameter.ForAsFailure(geoApp, "app as IGeometryApp");
                // Guards the member access below, so a failed cast yields null, not a null
                // dereference, if the check above lets execution continue.
                if (geoApp == null)
                    return null;
                return geoApp.GeometryManager;
            }
        }

        public static DC.IHasInstrument HasInstrument
        {
            get
            {
                var hasInst = MainApp.App as DC.IHasInstrument;
                // Here and in AppInstruments the check receives the result of a null test instead
                // of the cast object itself.
                CheckParameter.ForAsFailure(hasInst != null, "app as IHasInstrument");
                return hasInst;
            }
        }

        public static IAppInstruments AppInstruments
        {
            get
            {
                var inst = MainApp.App as IAppInstruments;
                CheckParameter.ForAsFailure(inst != null, "app as IAppInstruments");
                return inst;
            }
        }

        public static IInstrument Instrument
        {
            get
            {
                // The instrument itself is not checked here and can be null.
                return ApplicationHelper.HasInstrument.Instrument;
            }
        }

        public static IVariablesApp VariablesApp
        {
            get
            {
                var variablesApp = MainApp.App as IVariablesApp;
                CheckParameter.ForAsFailure(variablesApp, "variablesApp");
                return variablesApp;
            }
        }

        public static IVariablesHandler VariablesHandler
        {
            get
            {
                var variablesApp = ApplicationHelper.VariablesApp;
                var variablesHandler = variablesApp.VariablesHandler;
                // The handler read from the app must not be null; VariablePreferences depends on
                // it.
                CheckParameter.ForNull(variablesHandler);
                return variablesHandler;
            }
        }

        public static IVariablePreferences VariablePreferences
        {
            get
            {
                // Each link, from VariablesApp to VariablesHandler to VariablePreferences, is
                // checked in turn, so a missing piece is caught at the step where it is missing.
                var variablesHandler = ApplicationHelper.VariablesHandler;
                var variablePreferences = variablesHandler.VariablePreferences;
                CheckParameter.ForNull(variablePreferences);
                return variablePreferences;
            }
        }
    }
}
