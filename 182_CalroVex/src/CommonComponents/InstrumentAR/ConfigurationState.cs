/*
 * Lists configuration check outcomes, numbered 0 to 7 implicitly before two explicit values.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum ConfigurationState
    {
        Unknown,
        Ok,
        RequiresGuardian,
        RequiresNotGuardian,
        RequestFailed,
        InvalidReply,
        WrongInstrumentId,
        ConfigurationProblem,
        /// <summary>
        /// The explicit 8 carries on the sequence, since ConfigurationProblem is 7.
        /// </summary>
        CannotUse21Cfr = 8,
        Not21Cfr = 9,
    }
}
