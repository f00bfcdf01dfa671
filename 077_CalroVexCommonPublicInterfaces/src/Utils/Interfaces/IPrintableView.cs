namespace CalroVex.Common.PublicInterfaces.Utils.Interfaces
{
    /// <summary>
    /// Interface of any printable view.
    /// </summary>
    public interface IPrintableView
    {
        /// <summary>
        /// Gets a value indicating whether this instance can print.
        /// </summary>
        /// <value><c>true</c> if this instance can print; otherwise, <c>false</c>.</value>
        bool CanPrint { get; }

        /// <summary>
        /// Prints with optional asking of printing settings.
        /// </summary>
        /// <param name="showPrintDialog">if set to <c>true</c>, show printing dialog, otherwise, use default from the settings.</param>
        void Print(bool showPrintDialog);

        /// <summary>
        /// Shows the print preview dialog.
        /// </summary>
        void PrintPreview();

        /// <summary>
        /// Shows print page setup dialog.
        /// </summary>
        void PageSetup();
    }
}
