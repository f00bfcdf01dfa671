using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentARSettings;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.Utils.MainApp;
using GeometryType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal abstract class ArVariant : IDisposable
    {
        #region --- Declarations ---

        //
        // Instance Variables
        //

        private ScalarDefaults _scalarDefaults;

        //
        // The following variable is used by the Dispose() pattern to determine if this instance has been disposed already.
        private bool _alreadyDisposed = false;

        #endregion

        #region --- Abstract Member Variables ---

        public abstract int MinumumFirmwareVersion { get; }

        public abstract int DesiredFirmwareVersion { get; }

        public abstract int MaxHarmonic { get; }

        /// <summary>
        /// The shared harmonic maximum of variants with additional harmonics (the same 100 the
        /// DHR and ARG2 variants give).
        /// </summary>
        protected const int MaxAdditionalHarmonic = 100;

        public abstract int DefaultOscillatoryMapSlotNumber { get; }

        public abstract double WaveformDisplacementFactor { get; }

        protected abstract double DefaultParallelPlateCompliance { get; }

        protected abstract double DefaultEtcParallelPlateCompliance { get; }

        #endregion

        #region --- Abstract Member Functions ---

        public abstract bool IsValidInstrumentId(string instrumentId);

        public abstract OscillatoryMapHandler CreateOscillatoryMapHandler(ArInstrument instrument);

        public abstract bool SupportsParameter(ParameterConstant parameter);

        public abstract bool SupportsConfigurationParameter(ConfigurationParameterConstant parameter);

        public abstract bool SupportsTemperatureSystem(TemperatureSystem temperatureSystem);

        public abstract void LoadLimits(LimitsPool limits);

        public abstract int GetRotationalMappingTimeEstimate(BearingMappingType mappingType);

        public abstract bool IsGeometryTypeSupported(GeometryType type);

        /// <summary>
        /// Checks whether the test type is supported by the variant as per CFR or MPT flag
        /// </summary>
        /// <param name="procedureType"></param>
        /// <param name="rampType"></param>
        /// <returns></returns>
        public abstract bool SupportsTestType(ProcedureType procedureType, int rampType);

        /// <summary>
        /// Checks whether the variant supports a given capability
        /// </summary>
        /// <param name="capability">capability to be checked.</param>
        /// <returns>true if variant supports the capability, false otherwise.</returns>
        public abstract bool Supports(InstrumentCapability capability);

        #endregion

        #region --- Constructors ---

        /// <summary>
        /// Constructs an instance of this class for working with a specific variant of the instrument selected by the user.
        /// </summary>
        /// <param name="type">The exact variant of the instrument that was selected.</param>
        protected ArVariant(InstrumentType type)
        {
            InstrumentType = type;
        }

        #endregion

        #region --- Properties ---

        public InstrumentType InstrumentType { get; private set; }

        public SmartSwapHandlerBase SmartSwapHandler { get; protected set; }

        /// <summary>
        /// These are the default bearing friction bounds, 5e-7 to 1.5e-6. Variants may override
        /// them.
        /// </summary>
        public virtual double MinBearingFriction => .0000005;

        public virtual double MaxBearingFriction => .0000015;

        public virtual bool IsDhrInstrument => false;

        /// <summary>
        /// Minimum value used for the driving stepper motor during dynamic check for non-vacuum type of measurements.
        /// If -1, minimum will be calculated according to the instrument type.
        /// </summary>
        public virtual int CheckRunMinimumValuePercent => -1;

        protected virtual double DefaultUppParallelPlateCompliance { get; }

        /// <summary>
        /// Gets the torque calibration validation range for the variant.
        /// </summary>
        public virtual (double min, double max) TorqueCalibrationValidationRange => (45000, 65000);

        #endregion

        #region --- Public/Internal Methods ---

        /// <summary>
        /// Sets the variant specific geometry defaults.
        /// </summary>
        /// <param name="geometry">The geometry that will have defaults set.</param>
        public virtual void SetGeometryDefaults(IGeometry geometry)
        {
            CheckParameter.ForNull(geometry, null);

            // Only plate and Etc geometries that carry a material get compliance, backoff and
            // material defaults. Other geometry types keep the values they already have.
            if (geometry.Type == GeometryType.ParallelPlate || geometry.Type == GeometryType.Etc)
            {
                if (geometry is GeometryWithMaterial geometryWithMaterial)
                {
                    // HighTempOC is tested first, so an Etc geometry in that system always gets
                    // the Etc compliance and Etc backoff, whatever the later branches would say.
                    if (geometryWithMaterial.InstrumentEnvironmentalSystem == InstrumentEnvironmentalSystem.HighTempOC)
                    {
                        geometryWithMaterial.Compliance = DefaultEtcParallelPlateCompliance;
                        geometryWithMaterial.BackoffDistance = GeometryArHelper.DefaultEtcBackoffDistance;
                        geometryWithMaterial.Material = GeometryMaterialConstant.CommonMaterialSst;
                    }
                    else if (geometryWithMaterial.InstrumentEnvironmentalSystem == InstrumentEnvironmentalSystem.VaporPressureCell &&
                        geometry.Type == GeometryType.ParallelPlate)
                    {
                        // Special case for RH parallel plate in VPC environment
                        geometryWithMaterial.Compliance = DefaultParallelPlateCompliance;
                        geometryWithMaterial.BackoffDistance = GeometryArHelper.DefaultEtcBackoffDistance;
                        geometryWithMaterial.Material = GeometryMaterialConstant.CommonMaterialSst;
                    }
                    else if(geometryWithMaterial.InstrumentEnvironmentalSystem == InstrumentEnvironmentalSystem.SaturatedCell)
                    {
                        // Special case for Upp parallel plate
                        geometryWithMaterial.Compliance = DefaultUppParallelPlateCompliance;
                        geometryWithMaterial.BackoffDistance = GeometryArHelper.DefaultBackoffDistance;
                        geometryWithMaterial.Material = GeometryMaterialConstant.CommonMaterialSst;
                    }
                    else
                    {
                    // This is the fallback for every other environmental system: the plain plate
                    // compliance with the standard backoff distance.
                    geometryWithMaterial.Compliance = DefaultParallelPlateCompliance;
                    geometryWithMaterial.BackoffDistance = GeometryArHelper.DefaultBackoffDistance;
                    geometryWithMaterial.Material = GeometryMaterialConstant.CommonMaterialSst;
                    }
                }
            }

            if (geometry.Type == GeometryType.DoubleWallRingDIN)
            {
                if (geometry is ArInterfacialGeometry arInterfacialGeometry)
                {
                    // The double wall ring flag follows whether this variant supports the DWR
                    // cylinder type, so it stays consistent with IsGeometryTypeSupported.
                    arInterfacialGeometry.SupportsDwr = IsGeometryTypeSupported(GeometryType.DWRCylinder);
                }
            }

            if (geometry.Type == GeometryType.FiberTension || geometry.Type == GeometryType.FilmTension)
            {
                // Only tension geometries in the vapor pressure cell get the humidity backoff. Any
                // other system keeps its current backoff.
                if (geometry is RheologyGeometry ftGeometry &&
                    ftGeometry.InstrumentEnvironmentalSystem == InstrumentEnvironmentalSystem.VaporPressureCell)
                {
                    ftGeometry.BackoffDistance = GeometryArHelper.DefaultHumidityFilmFiberTensionBackoffDistance;
                }
            }
        }

        /// <summary>
        /// Returns true if the current variant supports the geometry provided.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public virtual bool IsGeometrySupported(IGeometry geometry)
        {
            return true;
        }

        /// <summary>
        /// Gets an instrument's serial number given its id.
        /// </summary>
        /// <param name="instrumentId">The id to search for.</param>
        /// <returns>The instrument's serial number, if found.</returns>
        public virtual string GetSerialNumberFromInstrumentId(string instrumentId)
        {
            return instrumentId;
        }

        /// <summary>
        /// Checks if command is supported by Instrument.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>True if the command is supported.</returns>
        public virtual bool SupportsCommand(string command)
        {
            return true;
        }

        /// <summary>
        /// Checks if the variant supports a specific capability.
        /// </summary>
        /// <param name="capability">capability to check</param>
        /// <returns>true if the capability is supported, false otherwise.</returns>
        /// <remarks>For internal use only.</remarks>
        public virtual bool SupportsByKey(InstrumentCapability capability)
        {
            return false;
        }

        // This function is not virtual because the execution/resource paths should never change.
        public void LoadLimits(LimitsPool limits, [Localizable(false)] string name)
        {
            // This will be the first set of definitions loaded. This will be overridden by
            // the definitions placed in the program's executable folder.
            limits.LoadLimitsDefinitions(InstrumentArData.Instance.GetResourceStream(name));
            string exePath = App.Prefs.ExePath;
            string setLimitsPath = Path.Combine(exePath, name);
            limits.LoadLimitsDefinitions(setLimitsPath);
        }

        public virtual double GetDefaultScalarValue(Guid scalarId)
        {
            // NaN means no default is known, either because no defaults file was loaded or because
            // of what ScalarDefaults returns for an unknown id.
            var value = double.NaN;
            if (_scalarDefaults != null)
            {
                value = _scalarDefaults.GetDefaultScalarValue(scalarId);
            }
            return value;
        }
        #endregion

        #region --- Protected Methods ---

        protected bool IsValidArInstrumentId(string instrumentId)
        {
            var success = int.TryParse(instrumentId, NumberStyles.Integer, CultureInfo.InvariantCulture,
                out var result);
            // The upper bound is exclusive, so 399999 itself is rejected even though it has the
            // same six-digit 3xxxxx form.
            return success && result >= 300000 && result < 399999;
        }

        protected bool IsValidDhrInstrumentId(string instrumentId,
            int instrumentTypeNumber, //5330 magic number for m3 to avoid excessive amount of variant classes
            int instrumentTypeNumberCfrId)
        {
            var success = false;

            // Parse the instrument ID
            // If the instrument ID ends with a letter, strip it and then try again.
            // This will maintain backwards compatability with any old instrument IDs.
            var lastChar = instrumentId.Last();
            // Only one trailing letter in a-x or A-X is removed; a y or z suffix stays and makes
            // both parses below fail. Last() throws on an empty id.
            if ((lastChar >= 'a' && lastChar <= 'x') || (lastChar >= 'A' && lastChar <= 'X'))
            {
                instrumentId = instrumentId.Remove(instrumentId.Length - 1);
            }

            var idArray = instrumentId.Split('-');
            // Any id that does not split into exactly two parts, including one with more than one
            // dash, falls through to the numeric range check.
            if (idArray.Length == 2)
            {
                var firstDigits = int.TryParse(idArray[0], NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var result);
                // A dashed id is accepted only when its first part equals 5330 plus the type
                // number; the second part is never checked. With type number 3, "5333-1234"
                // passes.
                success = firstDigits && result == 5330 + instrumentTypeNumber;
            }
            else
            {
                var parsed = int.TryParse(instrumentId, NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var id);
                if (parsed && id >= 300000 && id < 399999)
                {
                    // Worked example: 352345 % 300000 = 52345, and 52345 / 10000 = 5, so this id
                    // matches only when instrumentTypeNumberCfrId is 5.
                    id = id % 300000;

                    int idCheck = id / 10000;
                    success = idCheck == instrumentTypeNumberCfrId;
                }
            }

            return success;
        }

        protected void LoadScalarDefaults([Localizable(false)] string fileName)
        {
            CheckParameter.ForNullOrEmpty(fileName, null);
            // The same ScalarDefaults instance is reused, so repeated calls load several files
            // into one store instead of replacing it.
            if (_scalarDefaults == null)
            {
                _scalarDefaults = new ScalarDefaults();
            }
            _scalarDefaults.LoadScalarDefaults(fileName);
        }
        #endregion

        #region --- Dispose Pattern ---

        public void Dispose()
        {
            Dispose(true);
            // The finalizer pass is skipped because managed cleanup has already run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // A second Dispose call does nothing, so SmartSwapHandler is disposed at most once.
            if (_alreadyDisposed)
            {
            }
            else
            {
                if (isDisposing)
                {
                    if (SmartSwapHandler != null)
                    {
                        SmartSwapHandler.Dispose();
                        // The handler is cleared after disposal so this variant no longer holds a
                        // reference to a disposed handler.
                        SmartSwapHandler = null;
                    }
                }
                _alreadyDisposed = true;
            }
        }

        #endregion
    }
}
