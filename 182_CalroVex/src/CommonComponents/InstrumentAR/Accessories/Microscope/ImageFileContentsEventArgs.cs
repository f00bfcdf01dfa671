using System;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// The event args from the microscope
    /// </summary>
    public class ImageFileContentsEventArgs : EventArgs
    {
        /// <summary>
        /// Indicatesif the file name has changed.
        /// </summary>
        public bool FileNameChanged { get; set; }
    }
}
