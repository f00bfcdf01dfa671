namespace CalroVex.Instruments.Tart
{
    using System;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.TartUI;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.CommonComponents.InstrumentAresG2;
    using CalroVex.AppCommonContainer;
    using CalroVex.Utils;
    using CalroVex.RheoCommonContainer;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.XmlRpc;

    /// <summary>
    /// Factory to create the correct supported instrument given the communication interface type
    /// and service.
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        /// <summary>
        /// Create the Tart instrument wrapper around which we encapsulate the instruments UI
        /// Pass back the IInstrument interface to these, so they can be stored to be shared.
        /// </summary>
        /// <param name="instAccess">Instrument access</param>
        /// <returns>IInstrument</returns>
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // Assumes instAccess and its type string are non-null; an empty or unknown name fails
            // the parse below.
            string instType = instAccess.type;
            // Offline access never carries an address, so the wrapper gets an empty IP instead of
            // dotIP.
            string ip = instAccess.offline ? string.Empty : instAccess.dotIP;
            InstrumentType instrumentType;

            // Unrecognised instrument names yield null rather than an exception, so callers must
            // check the result.
            if (!Enum.TryParse(instType, out instrumentType))
            {
                return null;
            }

            // The application must provide a variables handler
            if (!(MainApp.App is IVariablesApp))
            {
                return null;
            }

            // Casts straight to the variables app because the guard above has already rejected any
            // other application.
            ITartInstrument inst = new TartUIWrapper(instrumentType, ip, MainApp.App.Prefs, (MainApp.App as IVariablesApp).VariablesHandler, MainApp.App.IdleScheduler).Instrument;
            // The "as" cast gives null if the Tart instrument is not an AresG2Instrument, and
            // reading UIHandler then throws.
            RheoCommonInstrument rheoCommonInstrument = new RheoCommonInstrument(instrumentType, instAccess.offline, (inst as AresG2Instrument).UIHandler, new RheoMercuryInstrument(MercuryInstrumentTypes.Rvsh));

            // Only the application whose type is named exactly "EuphylliaAppWrap" installs the
            // shared bootstrapper; a renamed class silently skips it.
            if (MainApp.App.GetType().Name == "EuphylliaAppWrap")
            {
                BootstrapperSingleton.TheBootstrapper = new RheoCommonBootstrapper.Bootstrapper(rheoCommonInstrument);
            }

            return inst;
        }
    }
}
