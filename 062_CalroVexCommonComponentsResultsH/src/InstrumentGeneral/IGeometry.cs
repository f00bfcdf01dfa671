using System;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// IFormattable, IWritable and ILegacyFormatReadable together mean a geometry can be formatted,
    /// written and read back from the legacy format.
    /// </summary>
    public interface IGeometry : IFormattable, IWritable, ILegacyFormatReadable
    {

        Icon TypeImage { get; }
        Icon TypeImageActive { get; }
        Icon TypeImageCalibrating { get; }
        string XAMLFileNameExperiment { get; }
        string XAMLFileNameGeometry { get; }

        /// <summary>
        /// Limits returns the geometry's limits pool, used to check dimension values.
        /// </summary>
        ILimitsPool Limits { get; }
        string Name { get; set; }
        string Notes { get; set; }
        Scalar NameScalar { get; }

        InstrumentType InstrumentType { get; }
        GeometryType Type { get; }
        /// <summary>
        /// SerialNumber is a double here, while IGeometryManager looks geometries up by a long
        /// serial number.
        /// </summary>
        double SerialNumber { get; set; }
        bool ShowSerialNumber { get; set; }

        /// <summary>
        /// Factory method to get the wizard pages for a given geometry.
        /// </summary>
        ReadOnlyCollection<GeometryPageDefinition> GetWizardPages();

        /// <summary>
        /// Builds the default name for a geometry.
        /// </summary>
        /// <param name="variablesHandler"></param>
        /// <param name="preferences"></param>
        /// <returns></returns>
        string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences);

        /// <summary>
        /// Builds the default name notes for a geometry.
        /// </summary>
        /// <param name="variablesHandler"></param>
        /// <param name="preferences"></param>
        /// <returns></returns>
        string GetDefaultNotes(IVariablesHandler variablesHandler, IVariablePreferences preferences);

        /// <summary>
        /// Get information about all of the geometry dimensions - used by the factory to show
        /// information about the selected dimensions.
        /// </summary>
        /// <returns></returns>
        ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions();

        /// <summary>
        /// Checks if a geometry value should be editable on an experiment or base instrument screen
        /// using the GeometryValueViewType enum values 0 and 1 respectively.
        /// NOTE: The GeometryValueViewType enum is defined in the AR2, Discovery, DMA and Tribology projects
        /// </summary>
        /// <param name="guid">the guid of the geometry value to be checked</param>
        /// <param name="viewType">1 for experiment view and 2 for base instrument view</param>
        bool ValueEditableInView(Guid guid, int viewType);

        /// <summary>
        /// Call this method after an experiment geometry has been edited in an experiment. This method
        /// will update the geometry values for which the base instrument supports editibility. These values
        /// should be updated so that those same default values show up in the instrument view screens
        /// </summary>
        void UpdateDefaultConstants();
    }
}
