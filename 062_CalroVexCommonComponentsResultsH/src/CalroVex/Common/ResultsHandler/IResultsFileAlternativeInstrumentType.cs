namespace CalroVex.Common.ResultsHandler
{
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    /// <summary>
    /// This block supports reading files in that have paticular InstrumentTypes that have an alternative identifier.
    /// E.g. some instruments used to have different names for example the DMA Q800 was called the DMA A in pre TRIOS V4. In the
    /// post TRIOS V4 versions there is a new InstrumentTypeId for the Q800 DMA.
    /// 
    /// 
    /// Returns an alternative instrument type, and implemeters should be in a position to compare the currently stored InstrumentType against
    /// another type. Incomign file types that have an instrumentType matching this alternative type should be read by the alternative implementation.
    /// 
    /// For example if the current instrument is a DMA Q800 which is a ISOTHERMALMODEL and the type is DMA_Q800. In this example the
    /// AlternativeInstrumentType is DMA_A_Model_A, which is the instrument type for the DMA A MOdel A of which the DMA Q800 is a type and thus any incoming
    /// file types that match the DMA_A_Model_A should be read by the DMA Q800 implementation.
    /// </summary>
    public interface IResultsFileAlternativeInstrumentType
    {
        /// <summary>
        /// When reading a file, an incoming instrument type equal to this value is handled by this
        /// implementation. For example, a DMA Q800 implementation returns DMA_A_Model_A, so older
        /// DMA A files are read by the Q800 code.
        /// </summary>
        InstrumentType AlternativeInstrumentType { get; }
    }
}
