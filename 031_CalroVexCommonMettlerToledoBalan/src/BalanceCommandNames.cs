/*
 * Collects the command codes for requests sent to the balance as string constants, so calling code
 * names a command instead of spelling out its letters.
 */
namespace CalroVex.Common.MettlerToledoBalance
{
    internal static class BalanceCommandNames
    {
        public const string DisplayText = "D";

        /// <summary>
        /// Shares its leading letter with GetStableMass; the two codes differ only by the trailing
        /// I.
        /// </summary>
        public const string GetMassImmediately = "SI";

        public const string GetStableMass = "S";

        public const string TareBalance = "T";

        public const string TareWeightValue = "TA";

        public const string ZeroBalance = "Z";

        public const string AbortCurrentOperation = "@";

        public const string GetSerialNumber = "I4";

        public const string SetMeasurementUnit = "M21";

        public const string KeysControl = "K";

        public const string DisplayWeight = "DW";
    }
}
