using System;
using System.Drawing;


using CalroVex.CommonComponents.General;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Custom class for lazy coders who want to use a simple object for navagating and listing different calibration procedures.
    /// </summary>
    public class CalibrationDocumentSettings : ICalibrationDocumentSettings
    {
        #region Constructor
        
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <paramref name="type">Type to be stored for subsequent actions on this calibration setting object.</paramref> 
        /// <paramref name="title">Essentially the name of the calibration setting.</paramref> 
        /// <paramref name="description">Description text to be displayed in the interface.
        /// This text is saved in the Administrative settings of the calibration file.</paramref> 
        /// <paramref name="image">Icon to be displayed in the calibration user interface.</paramref> 
        public CalibrationDocumentSettings(int type, string title, string description, Image image)
        {
            Type = type;
            Title = title;
            Description = description;
            Image = image;
        }
        /// <summary>
        /// Lets subclasses start empty: Type is 0 and the other values are null. Of these, a
        /// subclass can later set only Description, through its protected setter.
        /// </summary>
        protected CalibrationDocumentSettings()
        {}
        #endregion

        #region Properties
        /// <summary>
        /// Title, Type and Image are fixed by the public constructor. Only Description can change
        /// afterwards, and only from a subclass.
        /// </summary>
        public int Type { get; private set; }
        public string Title { get; private set; }
        public string Description { get; protected set; }
        public Image Image { get; private set; }
        #endregion
    }
}
