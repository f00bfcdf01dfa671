/*
 * Builds the ARES-G3 instrument object for an instrument access record. It normalizes and parses
 * the type name, wires a firmware code syncher and a TartUIWrapper through factory delegates, and
 * returns the wrapper's instrument. The syncher is created before the instrument exists, so it
 * reaches the instrument only through a closure over a local that is filled in afterwards. As side
 * effects, it also builds a rheology common instrument and, for one host application type,
 * replaces the global bootstrapper.
 */
using System;
using System.Windows;
using CalroVex.AppCommonBootstrapper;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.FirmwareUpdate;
using CalroVex.CommonComponents.TartUI.G3;
using IAresCodeSynch = CalroVex.CommonComponents.TartUI.FirmwareUpdate.IAresCodeSynch;
using TartEmbeddedUpdateForm = CalroVex.CommonComponents.TartUI.FirmwareUpdate.TartEmbeddedUpdateForm;
using CalroVex.Common.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.RheoCommonContainer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.Tart.G3
{
  public class InstrumentFactory : IInstrumentFactory
  {
    /// <summary>
    /// Returns null when the type string does not parse as an InstrumentType or the running app is
    /// not an IVariablesApp. Throws when the wrapper's instrument is not an AresG3Instrument.
    /// </summary>
    public IInstrument CreateInstrument(INST_ACCESS instrumentAccess)
    {
      AresG3Instrument aresG3Instrument = (AresG3Instrument) null;
      string InstrTypeStr = instrumentAccess.type;
      // Offline access passes an empty address to the syncher and the wrapper.
      string dotIP = !instrumentAccess.offline ? instrumentAccess.dotIP : string.Empty;
      // The display name "ARES-G3", in any letter case, is swapped for the enum member name so
      // TryParse accepts it. Any other string is parsed as given.
      if (string.Equals(InstrTypeStr, "ARES-G3", StringComparison.OrdinalIgnoreCase))
        InstrTypeStr = InstrumentType.INST_ARESG3_RHEOLOGY.ToString();
      InstrumentType result;
      if (!Enum.TryParse<InstrumentType>(InstrTypeStr, out result))
        return (IInstrument) null;
      if (!(MainApp.App is IVariablesApp))
        return (IInstrument) null;
      TartInstrType tartInstrumentType = TartUIWrapper.GetTartInstrumentType(instrumentAccess.offline);
      string connectionPoint = TartInstrumentBase.GetConnectionPoint(tartInstrumentType, instrumentAccess.dotIP);
      // The first delegate captures the local aresG3Instrument, which is still null here. It
      // returns the instrument only after the cast below assigns it, so a call made before that
      // assignment gets null.
      HarmonyCodeSyncher harmonyCodeSyncher = new HarmonyCodeSyncher(dotIP, MainApp.App.Prefs, (IFileProvider) new FileProvider(), new TimeoutHelperFactory((ITimeProvider) new TimeProvider()), (Func<IAresG3Instrument>) (() => (IAresG3Instrument) aresG3Instrument), (Func<IAresG3Instrument, IScalarVariableHelper>) (i => (IScalarVariableHelper) new ScalarVariableHelper(((IInstrumentScalars) i).ControlScalars)), (Func<IAresG3Instrument, IFirmwareManagerFactory>) (x => (IFirmwareManagerFactory) new FirmwareManagerFactory(((ITartInstrument) x).SuperTart)), (Func<IAresG3Instrument, IAresCodeSynch, ITartEmbeddedUpdateForm>) ((i, s) => (ITartEmbeddedUpdateForm) new TartEmbeddedUpdateForm((ITartInstrument) i, (ITartInstrNotify) i, s)), (Func<string, string, MessageBoxResult>) ((text, caption) => MessageBox.Show(text, caption)), (Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult>) ((text, caption, button, icon) => MessageBox.Show(text, caption, button, icon)));
      ITartInstrument ares = new TartUIWrapper((Func<ISuperTartDB, string, IPreferences, TartInstrType, IMainApp, ITartUI, IAresG3Instrument>) ((a, b, c, d, e, f) => (IAresG3Instrument) new AresG3Instrument(a, b, c, d, e, f)), (Func<string, string, TartInstrType, bool, ISuperTartDB>) ((a, b, c, d) => TartDbFactory.CreateTartDb(a, b, c, d)), MainApp.App, dotIP, MainApp.App.Prefs, (MainApp.App as IVariablesApp).VariablesHandler, MainApp.App.IdleScheduler, harmonyCodeSyncher, (Action<IAresCodeSynch>) (x => CalroVex.CommonComponents.TartUI.FirmwareUpdatePrompt.QueryUpdate(x))).Instrument;
      aresG3Instrument = ares as AresG3Instrument;
      if (aresG3Instrument == null)
        throw new ArgumentNullException(nameof (aresG3Instrument));
      RheoCommonInstrument rheoCommonInstrument = new RheoCommonInstrument(result, instrumentAccess.offline, aresG3Instrument.UIHandler, (IMercuryInstrument) new RheoMercuryInstrument(MercuryInstrumentTypes.ARESG3));
      // Only a host app whose runtime type name is exactly EuphylliaAppWrap gets the global
      // bootstrapper replaced with one built around this rheology instrument.
      if (MainApp.App.GetType().Name == "EuphylliaAppWrap")
        BootstrapperSingleton.TheBootstrapper = (AppCommonBootstrapper.Bootstrapper) new RheoCommonBootstrapper.Bootstrapper(rheoCommonInstrument);
      return (IInstrument) ares;
    }
  }
}
