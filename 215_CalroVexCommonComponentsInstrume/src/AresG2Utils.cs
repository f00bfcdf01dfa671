using System;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Constants the stage control uses to turn forces in kilograms into newtons.
    /// </summary>
    public static class RheologyUtils
    {
        /// <summary>
        /// Standard acceleration of gravity, m/s^2.
        /// </summary>
        public const double g = CalroVex.CommonComponents.General.Constants.AccelerationDueToGravity;
    }

    /// <summary>
    /// Gap status flags of the stage (TSSF gap status word). Values are of our own choosing.
    /// </summary>
    [Flags]
    public enum TSSF_GAP
    {
        INCYCLE = 1
    }

    /// <summary>
    /// Helpers for reading instrument status words.
    /// </summary>
    public static class TartUtils
    {
        /// <summary>
        /// True when every bit of flag is set in status.
        /// </summary>
        public static bool CheckFlag(int status, TSSF_GAP flag)
        {
            return (status & (int)flag) == (int)flag;
        }
    }
}
