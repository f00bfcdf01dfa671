/*
 * Keys for the settings that CreateBalanceInstance puts into additionalCommandInputs for the state
 * machine: two delays in milliseconds and the unit abbreviation string.
 */
using CalroVex.Common.General;
using Immutable2;

namespace CalroVex.Common.MettlerToledoBalance
{
    public static class InternalCommandFields
    {
        /// <summary>
        /// Evaluates to "MettlerToledoBalance.InternalCommandFields", which keeps these keys apart
        /// from the descriptor keys.
        /// </summary>
        public const string Namespace = nameof(MettlerToledoBalance) + "." + nameof(InternalCommandFields);
        public static readonly Field<int> DelayBetweenRepeatCommandsInMs = new Field<int>(Keyword.Intern(Namespace, nameof(DelayBetweenRepeatCommandsInMs)));
        public static readonly Field<int> DelayBetweenPromptsInMs = new Field<int>(Keyword.Intern(Namespace, nameof(DelayBetweenPromptsInMs)));
        public static readonly Field<string> MassUnitToUse = new Field<string>(Keyword.Intern(Namespace, nameof(MassUnitToUse)));
    }
}
