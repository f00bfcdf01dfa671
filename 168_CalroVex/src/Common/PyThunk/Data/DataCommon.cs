using System;

namespace CalroVex.Common.PyThunk.Data
{
    /// <summary>
    /// How the experiment is saved when the Output View is closed
    /// </summary>
    public enum CloseMode
    {
        /// <summary>
        /// Don't save the experiment before closing the Output View
        /// </summary>
        NoSave = 0,

        /// <summary>
        /// Save the experiment before closing the Output View
        /// </summary>
        Save = 1,

        /// <summary>
        /// Prompt for the save when closing the Output View
        /// </summary>
        Prompt = 2,
    }






    /// <summary>
    /// The unit systems supportted
    /// </summary>
    public enum DataUnits
    {
        /// <summary>
        /// The container's internal units - the default
        /// </summary>
        Internal = 0,

        /// <summary>
        /// The display units
        /// </summary>
        Display = 1,

        /// <summary>
        /// Convert to SI units
        /// </summary>
        SI = 2,

        /// <summary>
        /// Not implemented yet
        /// </summary>
        cgs = 3
    }
}
