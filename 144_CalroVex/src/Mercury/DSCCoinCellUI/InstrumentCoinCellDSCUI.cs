namespace CalroVex.Mercury.DSCCoinCellUI
{
    using General;
    using AppCommonContainerUI;

    /// <summary>
    /// Homes the coinCell DSC instrument UI-specific code (i.e. creating new tabs for a single DSC instrument and doing I/Os)
    /// </summary>
    public class InstrumentCoinCellDSCUI : CalroVex.Mercury.DSCUI.MercuryInstrumentDSCUI
    {
        #region IInstrumentUIHandler overrides

        /// <summary>
        /// This should be the only difference
        /// </summary>
        public override Utils.IAppViewFactory AppViewFactory => _appViewFactory ?? (_appViewFactory = new CoinCellDSCAppViewFactory(Instrument));

        #endregion
    }
}
