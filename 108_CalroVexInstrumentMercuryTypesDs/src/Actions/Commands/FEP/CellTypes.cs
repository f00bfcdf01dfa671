/*
 * Numbers cell types. After CoinCell at 4, the unnumbered entries count up implicitly from 5 to
 * StandardCell at 10, and explicit values then resume at 11 to 14. MultiPan aliases MultiSample,
 * so the value 2 has two names.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    public enum CellTypes : int
    {
        Standard = 0,

        Pressure = 1,

        MultiSample = 2,

        Ceramic = 3,

        CoinCell = 4,
        Cell650leHighPressure,
        EXTENDED_RANGE,
        HeliumCell,
        HighTemperature,
        KCP_Cell,
        StandardCell,
        MultiPan = MultiSample,
        SaturnStd = 11,
        Std = 12,
        Diff = 13,
        SaturnDSCC = 14,
    };
}
