using System;
using System.Collections.ObjectModel;
using PublicInterfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.CommonComponents.General.FastSerialization;
using System.Security.Permissions;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// A measuring geometry; its limits belong to this object alone.
    /// </summary>
    public interface IGeometry : IFormattable
    {
        /// <summary>
        /// Icon of the geometry type.
        /// </summary>
        System.Drawing.Icon TypeImage { get; }

        ILimitsPool Limits	// Get only; limits for this object only.
        {
            // Read only from outside; the pool is owned by the geometry.
            get;
        }

        // Name of experiment geometry page XAML file (optional for geometries without experiment pages)
        string XAMLFileNameExperiment
        {
            // May be empty for geometries without an experiment page.
            get;
        }

        // Name of geometry wizard page XAML file
        string XAMLFileNameGeometry
        {
            // Page file for the geometry wizard.
            get;
        }

        // Type of instrument for which this geometry is used.
        InstrumentType InstrumentType
        {
            // Instrument type this geometry is used with.
            get;
        }

        /// <summary>
        /// Persisted geometry type.
        /// </summary>
        GeometryType Type
        {
            get;
        }

        // Name property - descriptive name given by user. (e.g. 720 degree coil spring tension)
        // The length of Name is limited to 31 characters.
        String Name
        {
            // Descriptive name given by the user.
            set;
            get;
        }

        String Notes
        {
            // Free notes.
            set;
            get;
        }

        // Name scalar - scalar containing geometry name
        Scalar NameScalar
        {
            // Scalar that holds the name.
            get;
        }

        // Value of the S.N. bar graph when geometry is used
        double SerialNumber
        {
            // Serial number value shown when the geometry is used.
            get;
            set;
        }

        // Whether or not to show the S.N.
        bool ShowSerialNumber
        {
            // Whether the serial number is shown.
            get;
            set;
        }

		#region GetWizardPages
        /// <summary>
        /// Pages for the geometry wizard, in order.
        /// </summary>
        ReadOnlyCollection<GeometryPageDefinition> GetWizardPages();
        #endregion GetWizardPages

        /// <summary>
        /// Construct a replacable default name.
        /// </summary>
        /// <param name="variablesHandler">Bind to variables needed for replacement.</param>
        /// <param name="preferences">User's sig fig choices and so forth.</param>
        /// <returns></returns>
        string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences);


		/// <summary>
		/// This gets a geometry normal default notes string.
		/// </summary>
		/// <param name="variablesHandler">Variables Handler</param>
		/// <param name="preferences">Some geometries may need this...all may not..."numbers"-ignore recommended; "E" O.K. to ignore;</param>
		/// <returns>May return a value to be used as the default notes for the geometry.</returns>
		String GetDefaultNotes(IVariablesHandler variablesHandler, IVariablePreferences preferences);

		/// <summary>
		/// Definitions of the dimensions this geometry uses.
		/// </summary>
		ReadOnlyCollection<GeometryParameterDefinition >GetDimensionDefinitions();

        /// <summary>
        /// Whether the value with this id may be edited in the given view type.
        /// </summary>
        bool ValueEditableInView(Guid guid, int viewType);

	}
}
