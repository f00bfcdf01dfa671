using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Whether geometry calculations are for shear or linear deformation.
    /// </summary>
    public enum GeometryCalcType
    {
        Shear,
        Linear
    }

    /// <summary>
    /// Scope of GetAvailableGeometries.
    /// </summary>
    public enum GeometryListType
    {
        CurrentAvailability,
        All
    }

    /// <summary>
    /// Enumeration of pages used in Geometry's wizard.
    /// </summary>
    public enum GeometryPageType
    {
        // Display/hide dimension pages if there are any dimensions to show...
        // Force users to always use value edit boxes...
        Dimensions,				// Page for setting geometry dimensions; always enabled if there are any
        /// <summary>
        /// Page values form the order and meaning of the wizard pages; append new ones at the end.
        /// </summary>
        AdditionalData,			// Page for setting additional calibratable data; geometry specific

        // geometry attaches to parameters further down - special category - DMA
        Text,					// Page for setting geometry's name and notes
        /// <summary>
        /// Geometry-specific settings page.
        /// </summary>
        Other,					// Page for setting misc. special geometry specific parameters (i.e. platen temp, max allowed contact force, etc.
        /// <summary>
        /// Geometry factors page.
        /// </summary>
        Factors,				// Page for setting geometry factors
        /// <summary>
        /// Calibration page.
        /// </summary>
        Calibration,
        /// <summary>
        /// Upper section dimensions.
        /// </summary>
        UpperDimensions,        // Newly used for 904 DMA Clamps.  May be used for other Geometries upper section in the future
        /// <summary>
        /// Lower section dimensions.
        /// </summary>
        LowerDimensions,        // Newly used for 904 DMA Clamps.  May be used for other Geometries lower section in the future
        /// <summary>
        /// Needed when a tension geometry has more than one calibration.
        /// </summary>
        CalibrationSelection,	// page needed for tension geometries with multiple calibrations
        /// <summary>
        /// Calibration and backlash check buttons.
        /// </summary>
        CalibrationAction		// set of buttons to calibrate and verify backlash
    }
    /// <summary>
    /// Interface for geometry page object
    /// </summary>
    public interface IGeometryPage
    {
        /// <summary>
        /// Geometry, variables and preferences the page is bound to.
        /// </summary>
        IGeometry Geometry { get; set; }

        /// <summary>
        /// Resolves the variables the page uses.
        /// </summary>
        IVariablesHandler VariablesHandler { get; set; }

        /// <summary>
        /// User number-format choices.
        /// </summary>
        IVariablePreferences Preferences { get; set; }

        /// <summary>
        /// Kind of page.
        /// </summary>
        GeometryPageType PageType { get; }

        /// <summary>
        /// Copies the geometry into the page.
        /// </summary>
        void CopyFromGeometry();

        /// <summary>
        /// Copies values only into the field editors.
        /// </summary>
        void CopyValuesFromGeometry();	// copy values from geometry to field editors

        /// <summary>
        /// Returns false when the page input is not valid.
        /// </summary>
        bool CheckPageIsValid();			// intended for diagnostics; may be redefined
    }

    public interface IGeometryPageAutoFill : IGeometryPage
    {
        /// <summary>
        /// Fill in the data gleened from an instrument's qr code, the serial number, or a identification number.
        /// Not all geometries need to do this, but those that need to auto fill should implement this.
        /// </summary>
        /// <param name="codingEntry">The instructions extracted from the instrument about a geometry.</param>
        void AutoFill(GeometryCodingEntry codingEntry);
    }

}
