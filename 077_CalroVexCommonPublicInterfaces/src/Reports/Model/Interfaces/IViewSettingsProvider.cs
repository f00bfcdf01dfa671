namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces {
    /// <summary>
    /// interface to be implemented by any report document client so it can provide
    /// the view settings for the appropriate objects. the report document will be
    /// constructed with an instance passed, which it will save for queries.
    /// </summary>
    public interface IViewSettingsProvider
    {
        /// <summary>
        /// when a request to save a document is generated, the report document will call
        /// this method of the client to request the correct settings object to be
        /// stored with each object.
        /// THE IMPLEMENTER MUST SUPPORT THE TYPE 0, which means unrecognized type.
        /// </summary>
        /// <param name="objectTypeId">type as passed to the report creator when the block/table was defined</param>
        /// <returns>the object to be saved, if null, no settings object will be saved. If 0 is passed, return Null</returns>
        object RequestViewSettings(short objectTypeId);
    }
}
