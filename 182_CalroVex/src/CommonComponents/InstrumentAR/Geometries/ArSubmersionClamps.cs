using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
  /// <summary>
  /// Rectangular solid-sample geometry whose dimension list adds a gap offset to thickness, width
  /// and length; everything else not overridden here comes from ArSolidSampleRectangular.
  /// </summary>
  public class ArSubmersionClamps : ArSolidSampleRectangular
  {
    /// <summary>
    /// Order here is the order GetDimensionDefinitions reports and the order
    /// CreateDefaultDimensions seeds in SetDefaults, so reordering changes both at once.
    /// </summary>
    private static readonly GeometryParameterDefinition[] LocalDimensions = new []
      {
        SolidSample.ThicknessDimension, 
        SolidSample.WidthDimension,
        SolidSample.LengthDimension,
        GapOffsetDimension,
      };


    #region Abstract properties that must be overriden

    /// <summary>
    /// Gets the type id of the ar geometry base.
    /// </summary>
    /// <value>The type id.</value>
    protected override short ObjectTypeId
    {
      // Type id that distinguishes this geometry from other ar geometry types; changing it changes
      // how stored instances are identified.
      get { return 10774; }
    }

    /// <summary>
    /// Gets the icon used to show this geometry type
    /// </summary>
    public static Icon Icon
    {
      get { return Resources.SolidSampleRectangleSubmersed; }
    }
    #endregion

    #region Overriden methods


    /// <summary>
    /// Gets a value indicating whether this instance is value editable.
    /// </summary>
    /// <param name="guid">The GUID.</param>
    /// <returns><c>true</c> if this instance is value editable; otherwise, <c>false</c>.</returns>
    public override bool IsValueEditable(Guid guid)
    {
      bool isEditable = base.IsValueEditable(guid);
      return isEditable;
    }

    /// <summary>
    /// Gets an icon describing the type of the this geometry
    /// </summary>
    public override Icon TypeImage
    {
      get
      {
        lock (key)
        {
          return Icon;
        }
      }
    }

    /// <summary>
    /// Gets a string of the type of this geometry. This is used for the displaying of the type
    /// </summary>
    /// <value>The type string.</value>
    public override String TypeString
    {
      get
      {
        lock (key)
        {
          return Resources.SolidSampleSubmersionClampsType;
        }
      }
    }

    /// <summary>
    /// Gets a description of the Environmental System required for this geometry in the ArInstrument class. This value is used to determine
    /// what environmental systems are supported by this geometry. To extend this the list returned should be modified as required.
    /// </summary>
    /// <value>The geometry environmental system.</value>
    public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
    {
      get
      {
        // Environmental system choices are taken from the concentric cylinders definition, so the
        // set of supported systems matches that geometry rather than other solid-sample clamps.
        return GeometryArHelper.ConcentricCylindersEnvironmentalSystemDefinition;
      }
    }

    /// <summary>
    /// Gets the environmental system override parameter: the value that should be sent to the 
    /// instrument to set the required environmental system. Not all geometries require this override.
    /// Geometries that do override this value must return a value greater than or equal to 0.
    /// </summary>
    public override int InstrumentEnvironmentalSystem
    {
      get
      {
        lock (key)
        {
          // CAREFUL!!!
          // GeometryEnvironmentalSystem is the GEOMETRY NOT THE INSTRUMENT.
          return (int)GeometryArHelper.ConvertConcentricCylindersGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem, false);
        }
      }
      set
      {
        lock (key)
        {
          GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToConcentricCylindersGeometryEnvironmentalSystem(value, false);
        }
      }
    }


    /// <summary>
    /// Does this geometry allow the user to calibrate the bearing compliance for this geometry
    /// </summary>
    public override bool AllowCalibrateBearingFriction
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region Construction and Composition



    /// <summary>
    /// Initializes a new instance of the <see cref="ArSubmersionClamps"/> class.
    /// </summary>
    public ArSubmersionClamps()
      : base()
    {
      Type = GeometryType.SolidSampleSubmersionClamps;
      // Registers the gap offset as a limited dimension before SetDefaults assigns GapOffset, so
      // the default is set on a dimension already known to the limits.
      AddLimit(GapOffsetDimension);
      SetDefaults();
    }

    /// <summary>
    /// This is used by the GeometryFactor to create a 'IGeometry' for this class
    /// </summary>
    /// <param name="type">Either the  <see cref="ArSubmersionClamps"/></param>
    /// <returns></returns>
    public static IGeometry CreateSubmersionClamps(GeometryType type)
    {
      return new ArSubmersionClamps();
    }

    /// <summary>
    /// Sets the defaults.
    /// </summary>
    private void SetDefaults()
    {
      Name = Resources.SolidSampleSubmersionClampsType;
      // Default backoff distance and gap offset used for every new or cloned instance until
      // dimensions overwrite them.
      BackoffDistance = 0.14;
      GapOffset = 0.08;

      // set the core defeintion for that default that can be used by the intstrement. This priocessing is required
      //as the set defaults is used durng construnction and specatialy durng cloeing either here in UL or on the instrument code
      //so we need to ensure that all instrument prcoessing is done via code that can operate on any instance of this geometry class - huh!
      var scalarBucket = CreateDefaultDimensions(LocalDimensions);
      // The bucket is only needed to transfer the default dimensions; it is disposed straight
      // after SetDimensions, so SetDimensions must not keep it.
      SetDimensions(scalarBucket);
      scalarBucket.Dispose();

      SetShowDefaults();
      // Compliance is assigned after the show flags so this default is the final value for a new
      // instance; AllowCalibrateCompliance returns false, so it is not recalibrated from this
      // geometry.
      Compliance = 0.00103;
    }

    /// <summary>
    /// Sets the show? values based on the current values in dimensions etc
    /// </summary>
    private void SetShowDefaults()
    {
      ShowGapOffset = true;
    }

    /// <summary>
    /// Updates the show defaults. Called when the Dimensions/other controlling settings are changed and we want to set the Show flags for that definaton 
    /// </summary>
    protected override void UpdateShowDefaults()
    {
      // Base flags first, then the local ones, so ShowGapOffset ends up true even if the base
      // clears it.
      base.UpdateShowDefaults();
      
      // tehn update any local ones
      SetShowDefaults();
    }

    /// <summary>
    /// Creates a default name displaby by the UI for this geometry
    /// </summary>
    /// <param name="variablesHandler">The variables handler</param>
    /// <param name="preferences">The project preferences</param>
    /// <returns>The default name</returns>
    public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
    {
      lock (key)
      {
        return String.Format(CultureInfo.CurrentCulture, Resources.SolidSampleSubmersionClampsNameFull, SerialNumberText);
      }
    }

    /// <summary>
    /// Clones this instance of the ArSubmersionClamps
    /// </summary>
    /// <returns>A cloned version of this instance of ArSubmersionClamps</returns>
    public override object Clone()
    {
      // A fresh instance runs SetDefaults before CopyFrom, so anything CopyFrom does not copy
      // keeps the default value.
      ArSubmersionClamps copy = new ArSubmersionClamps();
      copy.CopyFrom(this);
      return copy;
    }

    /// <summary>
    /// Copies the specified object into this instance.
    /// </summary>
    /// <param name="o">The object to copy into this instance.</param>
    public override void CopyFrom(object o)
    {
      CheckParameter.ForNull(o, null);
      ArSubmersionClamps geometry = o as ArSubmersionClamps;
      // Copying from any other geometry type fails here rather than copying part of the state.
      CheckParameter.ForAsFailure(geometry, null);

      base.CopyFrom(geometry);
    }


    /// <summary>
    /// Returns a readonly collection of the known dimension definitions for this geometry instance
    /// </summary>
    /// <returns>List of dimensions</returns>
    public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
    {
      // Wraps the shared static array; callers get a read-only view of the same array.
      return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
    }

    /// <summary>
    /// Gets the zero gap style available for this geometry.
    /// </summary>
    /// <value>Either: NotAvailable, Panel or Wizard</value>
    /// <remarks>zero gaping for submersion clamps taken from rock geometry, as both are fixed plates to calibrate gap</remarks>
    public override ZeroGapStyle AllowZeroGap
    {
      get
      {
        return ZeroGapStyle.Wizard;
      }
    }

    /// <summary>
    /// Does this geometry allow the user to calibrate the compliance for this geometry
    /// </summary>
    public override bool AllowCalibrateCompliance
    {
      get
      {
        return false;
      }
    }


    #endregion

  }
}
