namespace CalroVex.Common.ReportViews.Enums
{
    enum BufferType
    {
        /// <summary>
        /// Two buffers of one document. IBufferSync copies content between them.
        /// </summary>
        Front,
        Back,
        // The names the creators and the refresher use: the editor (and the instrument's report
        // view) is the front buffer, the print document the back buffer.
        Editor = Front,
        Instrument = Front,
        DocumentPrint = Back
    }
}
