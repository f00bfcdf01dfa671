/*
 * Holds the axial mapping state shared through the instrument: whether mapping is done, plus the
 * last geometry, time, iteration count and mapping type. Each setter raises StateChanged only when
 * its value actually changes, and AxialMappingHandler listens to refresh its scalars. The
 * ignoreStateChanged flag suppresses those events.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	public class AxialMappingStateHandler : IRotationalMappingState
	{
		public event EventHandler StateChanged;

		public bool MappingDone
		{
			get
			{
				return mappingDone;
			}
			set
			{
				if (mappingDone != value)
				{
					mappingDone = value;
					OnStateChanged();
				}
			}
		}

		public string LastMappingGeometry
		{
			get
			{
				return lastMappingGeometry;
			}
			set
			{
				if (lastMappingGeometry != value)
				{
					lastMappingGeometry = value;
					OnStateChanged();
				}
			}
		}

		public DateTime LastMappingTime
		{
			get
			{
				return lastMappingTime;
			}
			set
			{
				if (lastMappingTime != value)
				{
					lastMappingTime = value;
					OnStateChanged();
				}
			}
		}

		public int NumberOfIterations
		{
			get
			{
				return numberOfIterations;
			}
			set
			{
				if (numberOfIterations != value)
				{
					numberOfIterations = value;
					OnStateChanged();
				}
			}
		}

		public BearingMappingType LastMappingType
		{
			get
			{
				return lastMappingType;
			}
			set
			{
				if (lastMappingType != value)
				{
					lastMappingType = value;
					OnStateChanged();
				}
			}
		}

		public bool ForceNoMappingPrompt { get; set; }

		private bool mappingDone;

		private string lastMappingGeometry;

		/// <summary>
		/// Stays DateTime.MinValue until a mapping time is assigned.
		/// </summary>
		private DateTime lastMappingTime = DateTime.MinValue;

		private int numberOfIterations;

		private BearingMappingType lastMappingType;

		private bool ignoreStateChanged;

		public DateTime GetLastMappingDateDhr(CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry)
		{
			return DateTime.MinValue;
		}

		/// <summary>
		/// Reads the axial mapping options into a temporary ScalarPool, which is disposed on exit,
		/// and returns the comms result of that read.
		/// </summary>
		public ActualCommsError ReadMappingOptions(ArInstrument instrument, CommsRequestFlags flags)
		{
			using (ScalarPool scalarPool = new ScalarPool())
			{
				ActualCommsError result = instrument.InstrumentOptionsInternal.ReadAxialMappingOptions(scalarPool.MainBucket, flags);
				if (result.IsNoError)
				{
					// The finally block clears ignoreStateChanged again, so an exception cannot
					// leave events suppressed.
					try
					{
						ignoreStateChanged = true;
						bool flag = false;
						ignoreStateChanged = false;
						if (flag)
						{
							OnStateChanged();
						}
					}
					finally
					{
						ignoreStateChanged = false;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Raises StateChanged only if mapping was marked done before.
		/// </summary>
		public void ForceMappingRequired()
		{
			MappingDone = false;
		}

		private void OnStateChanged()
		{
			if (!ignoreStateChanged)
			{
				this.StateChanged?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
