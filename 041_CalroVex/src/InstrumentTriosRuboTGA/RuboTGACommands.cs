namespace CalroVex.InstrumentTriosRuboTGA
{
    /// <summary>
    /// A class that holds Rubo TGA zone command string names
    /// </summary>
    class RuboTGACommands
    {
        /// <summary>
        /// These names are looked up as strings, so renaming a value breaks the match with whatever
        /// uses that name.
        /// </summary>
        public const string FurnaceAction = "FurnaceAction";
        public const string ResultsManagerRuboTGATempCalSetTransformation = "ResultsManagerRuboTGATempCalSetTransformation";
    }
}
