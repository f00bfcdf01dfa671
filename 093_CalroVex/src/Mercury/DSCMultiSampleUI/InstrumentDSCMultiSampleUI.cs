namespace CalroVex.Mercury.DSCMultiSampleUI
{
    /// <summary>
    /// Homes the multi-sample DSC instrument UI-specific code; it differs from the single DSC only
    /// in its view factory.
    /// </summary>
    public class InstrumentDSCMultiSampleUI : CalroVex.Mercury.DSCUI.MercuryInstrumentDSCUI
    {
        public override Utils.IAppViewFactory AppViewFactory => _appViewFactory ?? (_appViewFactory = new CalroVex.Mercury.DSCUI.MercuryDSCMultiSampleAppViewFactory(Instrument));
    }
}
