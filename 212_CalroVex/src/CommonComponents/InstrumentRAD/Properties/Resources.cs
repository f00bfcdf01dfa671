// The InstrumentRAD strings: the resource file these were generated from is not in the tree, so each
// text is written from its name (the placeholders follow what its callers pass to Format).
namespace CalroVex.CommonComponents.InstrumentRAD.Properties {

    /// <summary>
    /// The strings of the RAD results file that callers put in messages.
    /// </summary>
    internal static class Resources {
        internal static string ResultsFileRADFactory_SaveResultsFile_Failed_to_save_document__0__as_RAD_file__1____2_ => "Failed to save document {0} as RAD file {1}: {2}";
    }
}
