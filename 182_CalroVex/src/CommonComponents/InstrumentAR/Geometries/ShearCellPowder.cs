using System.Data.Common;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Drawing;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	/// Fixed dimension shear cell powder geometry
	/// </summary>
	public class ShearCellPowder : PowderGeometryBase
	{
		#region Limit Properties

		/// <summary>
		/// Gets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public new static Icon Icon
		{
			// Static and hidden with new, so a lookup by type gets this icon without an instance.
			get { return Properties.Resources.PowderShearCell; }
		}

		/// <summary>
		/// The 16x16 image that will represent this geometry in the UI 
		/// </summary>
		/// <value></value>
		public override Icon TypeImage
		{
			get { return Icon; }
		}

		/// <summary>
		/// The 16x16 image that will represent this geometry in the UI when it is currently selected 
		/// </summary>
		/// <value></value>
		public override Icon TypeImageActive
		{
			get { return Properties.Resources.PowderShearCellActive; }
		}

		/// <summary>
		/// The 16x16 image that will represent this geometry in the UI when it is currently selected 
		/// and a zero-point calibration is under way
		/// </summary>
		/// <value></value>
		public override Icon TypeImageCalibrating
		{
			get { return Properties.Resources.PowderShearCellCalibrating; }
		}

		/// <summary>
		/// Gets the type string.
		/// </summary>
		/// <value>The type string.</value>
		public override string TypeString
		{
			// The display name comes from resources, so it follows the UI language.
			get { return Properties.Resources.ShearCellPowderGeometryType; }
		}

		/// <summary>
		/// Gets the local dimensions.
		/// </summary>
		/// <value>The local dimensions.</value>
		protected override GeometryParameterDefinition[] LocalDimensions
		{
			// Must be a static field, because the base constructor reads this before instance
			// fields are set.
			get { return _localDimensions; }
		}

		#endregion Limit Properties

		/// <summary>
		/// Protected constructor to enforce special create method - type is known only when
		/// Create is called.
		/// </summary>
		protected ShearCellPowder()
			: base(GeometryType.ShearCellPowder)
		{
		}

		/// <summary>
		/// Gets the object type id.
		/// </summary>
		/// <value>The object type id.</value>
		protected override short ObjectTypeId
		{
			// Stored with every saved geometry; it must not change and must differ from the wall
			// friction id.
			get { return 10810; }
		}

		#region Support Methods/Events

		/// <summary>
		/// This static method handles creating this type of geometry.  Geometry Factory looks for this method.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static IGeometry Create(GeometryType type)
		{
			// The type argument is ignored; this class always creates a shear cell.
			return new ShearCellPowder();
		}

		/// <summary>
		/// Gets the dimension definitions.
		/// </summary>
		/// <returns></returns>
		public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
		{
			lock (key)
			{
				return new ReadOnlyCollection<GeometryParameterDefinition>(_localDimensions);
			}
		}

		/// <summary>
		/// Gets the default name for the particular geometry based on its current properties. This is intended to be used
		/// when creating a NEW geometry so that a meaningful name is presented to the user when they are browsing for a 
		/// geometry
		/// </summary>
		/// <param name="variablesHandler">The variable handler containing the specific variables</param>
		/// <param name="preferences">the user preferences in their current state</param>
		/// <returns></returns>
		public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
		{
			lock (key)
			{
				// The name carries the serial number, so two cells of this type get distinct
				// names.
				return string.Format(CultureInfo.CurrentCulture, Properties.Resources.ShearCellPowderNameFull, SerialNumberText);
			}
		}

		/// <summary>
		/// Sets the unique default values that relate to whether items are shown or hidden - each geometry will alter
		/// the base ShowDefaults() to include their own 'show' information
		/// </summary>
		protected override void UpdateShowDefaults()
		{
			// The shared show flags are set first, then this type's flags are applied on top.
			base.UpdateShowDefaults();
			SetShowDefaults();
		}

		#endregion Support Methods/Events

		#region InstrumentPart Methods

		/// <summary>
		/// Copies the attributes from the given object to this object
		/// </summary>
		/// <param name="sourceObject">The object to copy into this instance</param>
		public override void CopyFrom(object sourceObject)
		{
			lock (key)
			{
				CheckParameter.ForNull(sourceObject, "sourceObject");
				// Throws InvalidCastException if the source is not a shear cell.
				ShearCellPowder source = (ShearCellPowder)sourceObject;
				base.CopyFrom(source);
				// DHR data is copied separately because the base copy does not cover it.
				GeometryArHelper.CopyDhrDataFrom(source, this);
			}
		}

		/// <summary>
		/// Creates a duplicate of this object instance
		/// </summary>
		/// <returns>The duplicate of this object</returns>
		public override object Clone()
		{
			lock (key)
			{
				// The new instance runs SetDefaults first, and CopyFrom then overwrites those
				// values.
				ShearCellPowder clone = new ShearCellPowder();
				clone.CopyFrom(this);
				return clone;
			}
		}

		#endregion InstrumentPart Methods

		#region Member Data

		/// <summary>
		/// Only diameter and gap are dimensions here; helix angle and surface stay optional
		/// parameters.
		/// </summary>
		private static readonly GeometryParameterDefinition[] _localDimensions = new GeometryParameterDefinition[]{
			LocalDiameterDimensionDefinition,
			LocalGapDimensionDefinition};

		#endregion Member Data
	}
}
