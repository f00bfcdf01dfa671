/*
 * String names of document contexts, each value spelling its own identifier. As const fields they
 * are copied into every assembly that uses them, so a changed value needs those assemblies
 * rebuilt.
 */
namespace CalroVex.Utils
{
    /// <summary>
    /// The known document context names.
    /// </summary>
    public static class DocumentContext
    {
        public const string None = "None";
        public const string Results = "Results";
        public const string Geometry = "Geometry";
        public const string Experiments = "Experiments";
        public const string History = "History";
        public const string Calibration = "Calibration";
        public const string Diagnostics = "Diagnostics";
        public const string Script = "Script";
        public const string BqrMethod = "BqrMethod";
    }
}
