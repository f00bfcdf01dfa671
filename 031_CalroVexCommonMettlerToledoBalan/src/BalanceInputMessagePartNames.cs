/*
 * Collects the status codes and key identifiers that can appear in messages read back from the
 * balance, so replies can be matched against them.
 */
namespace CalroVex.Common.MettlerToledoBalance
{
    internal static class BalanceInputMessagePartNames
    {
        public const string SuccessStatus = "A";

        public const string StableMass = "S";

        public const string DynamicMass = "D";

        public const string SyntaxError = "ES";

        public const string LogicalError = "L";

        public const string CouldNotExecute = "I";

        public const string KeyPressed = "R";

        public const string KeyReleased = "C";

        public const string AddResultKeyId = "7";

        /// <summary>
        /// Key ids are kept as text, so 10 is matched as a string, not as a number.
        /// </summary>
        public const string TareKeyId = "10";
    }
}
