/*
 * Holds four float limits, two of 2.0 and two of 5.0. Because they are const, their values are
 * compiled into callers, so a change reaches callers only after they are rebuilt.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public static class CommandConstants
    {
        public const float T1KCellLimit = 2.0f;

        public const float T4T4pT4pxKCellLimit = 2.0f;

        public const float T4CoinCellLimit = 5.0f;

        public const float T1CoinCellLimit = 5.0f;
    }
}
