namespace CalroVex.Common.ReportViews.Enums
{
    enum BufferType
    {
        /// <summary>
        /// Two buffers of one document. IBufferSync copies content between them.
        /// </summary>
        Front,
        Back
    }
}
