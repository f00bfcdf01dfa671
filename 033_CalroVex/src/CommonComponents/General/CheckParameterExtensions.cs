/*
 * Extension methods that hand the value they are called on, plus any extra message, straight to
 * the CheckParameter guard of the same name, adding no checks of their own.
 */
namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// The CheckParameter guards called on the value itself, e.g. o.ForNull().
    /// </summary>
    public static class CheckParameterExtensions
    {
        /// <summary>
        /// Because they extend object, these guards can be called on any value, and an omitted
        /// message is passed on as null.
        /// </summary>
        public static void ForNull(this object parameter, string additionalMessage = null)
        {
            CheckParameter.ForNull(parameter, additionalMessage);
        }

        public static void ForAsFailure(this object parameter, string additionalMessage = null)
        {
            CheckParameter.ForAsFailure(parameter, additionalMessage);
        }

        public static void ForMismatchedType(this object parameter, object mustMatch, string additionalMessage = null)
        {
            CheckParameter.ForMismatchedType(parameter, mustMatch, additionalMessage);
        }
    }
}
