namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    /// <summary>
    /// format.FormatWith(args) for the transformation messages: string.Format with the format
    /// first.
    /// </summary>
    internal static class StringFormatExtensions
    {
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
