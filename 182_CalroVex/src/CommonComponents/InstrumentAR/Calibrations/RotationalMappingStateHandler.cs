using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Handler class for the Last Mapping State (Mapping Screen)
	/// </summary>
	public class RotationalMappingStateHandler : IRotationalMappingState
	{
		#region Fields
		private bool _mappingDone;
		private string _lastMappingGeometry;
		private DateTime _lastMappingTime = DateTime.MinValue;
		private int _numberOfIterations;
		private BearingMappingType _lastMappingType;
		/// <summary>
		/// While this is true, property setters change values without raising StateChanged, so a
		/// batch update raises it at most once.
		/// </summary>
		private bool _ignoreStateChanged;
		#endregion Fields

		#region Properties
		/// <summary>
		/// If true then the user should be prompted to perform rotational mapping when it is required.
		/// </summary>
		public bool DoPromptMapping
		{
			get
			{
				// The setting is stored as 1 or 0 and defaults to 1, so prompting is on until it
				// is turned off; ForceNoMappingPrompt overrides it.
				return !ForceNoMappingPrompt && (int)App.Prefs.GetUserSetting(
					"ARRotationalMapping",
					RotationalMappingHandler.DoPromptRotationalMappingKey,
					1) == 1;
			}
			set
			{
				// Compares against the value computed with ForceNoMappingPrompt, so while that
				// flag is set, setting false writes nothing.
				if (value != DoPromptMapping)
				{
					App.Prefs.SetUserSetting("ARRotationalMapping",
						RotationalMappingHandler.DoPromptRotationalMappingKey,
						value ? 1 : 0);
					OnStateChanged();
				}
			}
		}

		/// <summary>
		/// Are we currently mapped? If mapping isn't supported (for example: Really old model) then MappingDone is irrelevant.
		/// </summary>
		public bool MappingDone
		{
			get
			{
				return _mappingDone;
			}
			set
			{
				if (_mappingDone != value)
				{
					_mappingDone = value;
					OnStateChanged();
				}
			}
		}

		/// <summary>
		/// String representing the type of geometry when last mapping was performed.
		/// </summary>
		public string LastMappingGeometry
		{
			get
			{
				return _lastMappingGeometry;
			}
			set
			{
				if (_lastMappingGeometry != value)
				{
					_lastMappingGeometry = value;
					OnStateChanged();
				}

			}
		}

		/// <summary>
		/// The last time that mapping was performed.
		/// </summary>
		public DateTime LastMappingTime
		{
			get
			{
				return _lastMappingTime;
			}
			set
			{
				if (_lastMappingTime != value)
				{
					_lastMappingTime = value;
					OnStateChanged();
				}

			}
		}

		/// <summary>
		/// The number of rotations performed at the time of the last mapping.
		/// </summary>
		public int NumberOfIterations
		{
			get
			{
				return _numberOfIterations;
			}
			set
			{
				if (_numberOfIterations != value)
				{
					_numberOfIterations = value;
					OnStateChanged();
				}
			}
		}

		/// <summary>
		/// The Type of Mapping that was used when the mapping was last performed.
		/// </summary>
		public BearingMappingType LastMappingType
		{
			get
			{
				return _lastMappingType;
			}
			set
			{
				if (_lastMappingType != value)
				{
					_lastMappingType = value;
					OnStateChanged();
				}

			}
		}
		/// <summary>
		/// When true the mapping prompt is suppressed.
		/// </summary>
		public bool ForceNoMappingPrompt
		{
			get;
			set;
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Public accessor for the last mapping time for mapping geometries.
		/// </summary>
		/// <remarks>
		/// Only DHR geometries will have this stored.
		/// </remarks>
		/// <param name="geometry">The geometry to check.</param>
		/// <returns>The date and time of the last mapping.</returns>
		public DateTime GetLastMappingDateDhr(RheologyGeometry geometry)
		{
			// Returns DateTime.MinValue for non-DHR geometries or ones without mapping data.
			DateTime mappingDate = DateTime.MinValue;
			var dhrGeo = geometry as IDhrGeometry;
			if (dhrGeo != null)
			{
				if (dhrGeo.HasDhrData && dhrGeo.DhrData.HasMappingData)
				{
					mappingDate = dhrGeo.DhrData.TimeOfMapping;
				}
			}
			return mappingDate;
		}

		/// <summary>
		/// Read the current values from the instrument.
		/// </summary>
		/// <param name="instrument">The ArInstrument to inquire.</param>
		/// <param name="flags">Flags for the inquire.</param>
		/// <returns>Actual Comms Error .</returns>
		public ActualCommsError ReadMappingOptions(ArInstrument instrument, CommsRequestFlags flags)
		{
			// A temporary pool receives the instrument values and is disposed on return, so only
			// the copied fields remain.
			using (ScalarPool scalarPool = new ScalarPool())
			{
				ActualCommsError result = instrument.InstrumentOptionsInternal.ReadRotationalMappingOptions(
							scalarPool.MainBucket, flags);
				if (result.IsNoError)
				{

					try
					{
						_ignoreStateChanged = true;
						bool valueChanged = false;
						DateTime lastDate = scalarPool[ARScalarIds.ARRotationalMappingLastDate].GetDateTime();
						if (lastDate != LastMappingTime)
						{
							valueChanged = true;
							LastMappingTime = lastDate;
						}
						BearingMappingType lastMappingType = (BearingMappingType)scalarPool[ARScalarIds.BearingMappingType].GetInt();
						if (lastMappingType != LastMappingType)
						{
							valueChanged = true;
							LastMappingType = lastMappingType;
						}
						string lastGeometry = scalarPool[ARScalarIds.ARRotationalMappingLastGeometry].GetString();
						if (lastGeometry != LastMappingGeometry)
						{
							valueChanged = true;
							LastMappingGeometry = lastGeometry;
						}
						int numberOfIterations = scalarPool[ARScalarIds.ARRotationalMappingNumberOfIterations].GetInt();
						if (numberOfIterations != NumberOfIterations)
						{
							valueChanged = true;
							NumberOfIterations = numberOfIterations;
						}
						// Cleared before the single notification; the finally block also clears it
						// if a read throws.
						_ignoreStateChanged = false;
						if (valueChanged)
							OnStateChanged();
					}
					finally
					{
						_ignoreStateChanged = false;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Marks the mapping as invalid so that it will be prompted again.
		/// </summary>
		public void ForceMappingRequired()
		{
			MappingDone = false;
		}
		#endregion Methods

		#region Events
		/// <summary>
		/// Occurs when [state changed].
		/// </summary>
		public event EventHandler StateChanged;

		private void OnStateChanged()
		{
			if (!_ignoreStateChanged)
			{
				// Copied into a local so an unsubscribe between the null check and the call cannot
				// cause a null invoke.
				var chgHandler = StateChanged;
				if (chgHandler != null)
					chgHandler(this, EventArgs.Empty);
			}
		}
		#endregion Events
	}
}
