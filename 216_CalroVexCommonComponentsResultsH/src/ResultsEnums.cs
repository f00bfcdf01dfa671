using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Analysis sets for results files
    /// </summary>
    public enum AnalysisSet
    {
        /// <summary>
        /// General
        /// </summary>
        General = 0,
        /// <summary>
        /// RheologyOsc
        /// </summary>
        RheologyOsc = 1,
        /// <summary>
        /// RheologySteady
        /// </summary>
        RheologySteady = 2,
        /// <summary>
        /// Thermal
        /// </summary>
        Thermal = 3,
        /// <summary>
        /// ThermalAdvanced
        /// </summary>
        ThermalAdvanced = 4
    }


    /// <summary>
    /// Enum for activate column.
    /// </summary>
    public enum ActivateColumn
    {
        /// <summary>
        /// No
        /// </summary>
        No = 0,
        /// <summary>
        /// Yes
        /// </summary>
        Yes = 1
    }

    /// <summary>
    /// Enum for attachment type.
    /// </summary>
    public enum AttachmentType
    {
        /// <summary>
        /// Any type
        /// </summary>
        None = 0,
        /// <summary>
        /// Results Matrix Attachment
        /// </summary>
        ResultsMatrix = 1,
        /// <summary>
        /// Image Attachment
        /// </summary>
        Image = 2,
        /// <summary>
        /// Text Document Attachment
        /// </summary>
        TextDocument = 3,
        /// <summary>
        /// Word Document Attachment
        /// </summary>
        WordDocument = 4,
        /// <summary>
        /// Native Attachment
        /// </summary>
        Native = 5,
        /// <summary>
        /// Video Attachment
        /// </summary>
        Video = 6
    }

    /// <summary>
    /// Enum for audio/video format
    /// </summary>
    public enum AttachmentVideoFormat
    {
        /// <summary>
        /// Avi
        /// </summary>
        Avi = 0,
        /// <summary>
        /// Mpg4
        /// </summary>
        Mpg4 = 2,
        /// <summary>
        /// Multiple Images
        /// </summary>
        MultipleImages = 3,
        /// <summary>
        /// Multi Page Tiff
        /// </summary>
        MultiPageTiff = 1
    }

    /// <summary>
    /// Enum for visual notification
    /// </summary>
    public enum AttachmentVisualNotification
    {
        /// <summary>
        /// No
        /// </summary>
        No = 0,
        /// <summary>
        /// Yes
        /// </summary>
        Yes = 1
    }

    /// <summary>
    /// File format for experiment snapshot
    /// </summary>
    public enum ExperimentImageFileFormat
    {
        /// <summary>
        /// Jpeg (lossy-compression)
        /// </summary>
        JPeg = 0,
        /// <summary>
        /// Windows Bitmap (lossless-compression)
        /// </summary>
        Bitmap = 1
    }

    /// <summary>
    /// Experiment snapshot store format.
    /// </summary>
    public enum ExperimentImageStoreFormat
    {
        /// <summary>
        /// 8 Bit Gray scale
        /// </summary>
        GreyScale8Bit = 0,
        /// <summary>
        /// 24 Bit Color scale
        /// </summary>
        Color24Bit = 1
    }


    /// <summary>
    /// Delegate for a forward calculation of a variable at a point.
    /// </summary>
    /// <param name="variableIndex">Index of the variable</param>
    /// <param name="pointNumber">Point number</param>
    public delegate void ForwardCalculation(int variableIndex, int pointNumber);


    /// <summary>
    /// Enum for from experiment.
    /// </summary>
    public enum FromExperiment
    {
        /// <summary>
        /// No
        /// </summary>
        No = 0,
        /// <summary>
        /// Yes
        /// </summary>
        Yes = 1
    }


    /// <summary>
    /// Graph information parts that can be displayed.
    /// </summary>
    [Flags]
    public enum GraphInformationDisplay
    {
        /// <summary>
        /// Title
        /// </summary>
        Title = 1,
        /// <summary>
        /// Header
        /// </summary>
        Header = 2,
        /// <summary>
        /// Footer
        /// </summary>
        Footer = 4,
        /// <summary>
        /// Information text
        /// </summary>
        InformationText = 8,
        /// <summary>
        /// Legend
        /// </summary>
        Legend = 16
    }


    /// <summary>
    /// Position of a graph text item.
    /// </summary>
    public enum GraphTextPosition
    {
        /// <summary>
        /// Left
        /// </summary>
        Left = 0,
        /// <summary>
        /// Left, using the full width
        /// </summary>
        LeftFullWidth = 1,
        /// <summary>
        /// Center
        /// </summary>
        Center = 2,
        /// <summary>
        /// Right
        /// </summary>
        Right = 3
    }


    /// <summary>
    /// When a graph text item is shown.
    /// </summary>
    [Flags]
    public enum GraphTextShow
    {
        /// <summary>
        /// On screen
        /// </summary>
        Screen = 1,
        /// <summary>
        /// On printer
        /// </summary>
        Printer = 2,
        /// <summary>
        /// Only for a single file
        /// </summary>
        SingleFileOnly = 4,
        /// <summary>
        /// Only if all values are the same
        /// </summary>
        IfAllSame = 8,
        /// <summary>
        /// Without the item name
        /// </summary>
        NoItemName = 16,
        /// <summary>
        /// On screen and printer
        /// </summary>
        Always = 3
    }
}
