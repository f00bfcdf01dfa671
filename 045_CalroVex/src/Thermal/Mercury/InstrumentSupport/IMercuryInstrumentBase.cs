namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    using System.Collections.Generic;

    /// <summary>
    /// Instrument families, coarser than InstrumentModels.
    /// </summary>
    public enum MercuryInstrumentTypes
    {
        Dsc,
        Tga,
        Sdt,
        RuboTga,
        Tma,
        AR,
        ARES,
        Sa,
        TmaRH
    };

    public interface IMercuryInstrumentBase
    {
        #region Public Properties

        bool IsConnected { get; }
        IMercuryInstrumentLogDelegate Log { get; set; }
        MercuryInstrumentTypes GetInstrumentType { get; }
        string SerialNumber { get; set; }
        /// <summary>
        /// Read-only list of the instrument's nodes.
        /// </summary>
        IReadOnlyList<IMercuryNodeBase> Nodes { get; }

        #endregion
    }
}
