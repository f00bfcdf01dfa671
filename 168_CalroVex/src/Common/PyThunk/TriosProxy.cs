/*
 * Serves as the root object handed to scripts. Its constructor creates one app, data, run,
 * analysis and graph proxy and exposes each through a property with a private setter. The
 * instrument proxy is built on first access from the application's instrument and cached in a
 * static field, so every TriosProxy instance shares it.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.PyThunk.Instrument;
using CalroVex.Common.PyThunk.Data;

namespace CalroVex.Common.PyThunk
{
public class TriosProxy
	{
		/// <summary>
		/// Static, so it is shared by all instances; nothing shown here resets it once it is set.
		/// </summary>
		private static IInstrumentProxy _instrProxyInstance = null;

		/// <summary>
		/// this is the "root" sub object holder of our "Thunked" TriosAPI
		/// </summary>
		public TriosProxy()
		{
            // Each TriosProxy builds its own set of sub-proxies; only the instrument proxy is
            // shared.
            application_proxy = new AppProxy();
            dataProxy = new DataProxy();
            runProxy = new RunProxy();
            analysisProxy = new AnalysisProxy();
            graphProxy = new GraphProxy();
		}


        private IInstrumentProxy getInstrument()
        {
            return InstrumentBaseProxy.GetInstrumentProxy((Utils.MainApp.App as IHasInstrument).Instrument);
        }

        public AppProxy application_proxy { get; private set; }

        public DataProxy dataProxy { get; private set; }

        public RunProxy runProxy { get; private set; }

        public AnalysisProxy analysisProxy { get; private set; }

        public GraphProxy graphProxy { get; private set; }

        /// <summary>
        /// Requires MainApp.App to implement IHasInstrument when first read.
        /// </summary>
        public IInstrumentProxy instrument_proxy
        {
            get {
                if (_instrProxyInstance == null)
                {
                    _instrProxyInstance = getInstrument();
                }
                return _instrProxyInstance;
            }
        }


    }
}
