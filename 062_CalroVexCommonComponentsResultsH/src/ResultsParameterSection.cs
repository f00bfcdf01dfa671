namespace CalroVex.CommonComponents.ResultsHandler
{
    public enum ResultsParameterSection
    {
        /// <summary>
        /// Sections of result parameters.
        /// </summary>
        Sample = 0,
        Geometry = 1,
        Procedure = 2,
    }
}
