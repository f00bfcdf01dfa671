/*
 * Gives the running states as Keyword values interned from one Namespace string and names that
 * match the field names.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Running state.
    /// </summary>
    public static class RunningState
    {
        /// <summary>
        /// Every value below depends on this exact text, so altering it changes the namespace each
        /// Keyword is interned under.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.RunningState";

        public static readonly Keyword NotRun = Keyword.Intern(Namespace, "NotRun");
        public static readonly Keyword Running = Keyword.Intern(Namespace, "Running");
        public static readonly Keyword Run = Keyword.Intern(Namespace, "Run");
        public static readonly Keyword NotApplicable = Keyword.Intern(Namespace, "NotApplicable");
    }
}
