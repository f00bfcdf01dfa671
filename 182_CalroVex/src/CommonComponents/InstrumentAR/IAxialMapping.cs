using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IAxialMapping
    {
        /// <summary>
        /// Check SkipHeadAlignment first: without a normal force there is no head alignment
        /// position to store.
        /// </summary>
        bool StoreHeadAlignment { get; set; }
        bool DoTareGap { get; set; }
        // if we cannot apply a normal force then the geometry cannot have a head alignment position
        bool SkipHeadAlignment { get; }
    }
}
