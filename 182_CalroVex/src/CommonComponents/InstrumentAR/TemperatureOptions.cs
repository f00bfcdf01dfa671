using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>Temperature options for instruments that support dialogs (currently AR and DSR)</summary>
	public class TemperatureOptions : BaseOptions, IArTemperatureOptions
	{
		/// <summary>Constructs the instrument options.</summary>
		public TemperatureOptions(ScalarPool scalarPool, IInstrumentAr instrument)
			: base(scalarPool)
		{
			CheckParameter.ForNull(scalarPool);

			// Stored under the temperature experiment bucket id, so instances on the same pool
			// share values.
			ScalarBucket = scalarPool.AddBucket(ArOptions.TemperatureExperimentOptionsBucketId);

			// A non-ArInstrument becomes null here.
			InitializeScalars(instrument as ArInstrument);
		}

		/// <summary>Constructor that copies
		/// <para /> NOTE: This new instance has its own pools/buckets, so updating values in this new instance will NOT
		/// affect the source instance. To update the actual options, update through the source instance only.</summary>
		public TemperatureOptions(TemperatureOptions source)
		{
			// The base class pool gives the copy its own bucket, independent of the source.
			ScalarBucket = ScalarPool.AddBucket(ArOptions.TemperatureExperimentOptionsBucketId);
			// Values are copied once; later edits do not pass between copy and source.
			ScalarBucket.Merge(source.ScalarBucket);
		}

		/// <summary>Constructor that creates the internal buckets, but does not initialize them with scalars.</summary>
		public TemperatureOptions()
		{
			ScalarBucket = new ScalarBucket(ArOptions.TemperatureExperimentOptionsBucketId);
			// NOTE: This should be used only for serialization!
			InitializeScalars(null);
		}

		#region IOptions

		/// <summary>Returns a list of the scalars needed for thus class.</summary>
		public static Guid[] ScalarIds => ScalarIdsToUpdate;

		/// <summary>Amount of error from the set point</summary>
		public double TemperatureWaitTolerance
		{
			get => ScalarBucket[TemperatureWaitToleranceScalarId].GetDouble();
			set => ScalarBucket[TemperatureWaitToleranceScalarId].SetValue(value);
		}

		/// <summary>Settle time for zeroing</summary>
		public double TemperatureWaitDuration
		{
			get => ScalarBucket[TemperatureWaitDurationScalarId].GetDouble();
			set => ScalarBucket[TemperatureWaitDurationScalarId].SetValue(value);
		}

		/// <summary>Gets the subset of scalars (enum constants) that should be hidden in this uiObject.</summary>
		public static List<Guid> GetScalarsToHide(ScalarBucket bucket)
		{
			// The span, offset and compensation values of every temperature system are always
			// hidden from this dialog.
			var list = new List<Guid>
			{
				ARScalarIds.PeltierSpan,
				ARScalarIds.PeltierOffset,
				ARScalarIds.PeltierCompensation,
				ARScalarIds.JulaboSpan,
				ARScalarIds.JulaboOffset,
				ARScalarIds.JulaboCompensation,
				ARScalarIds.OvenPlateModeSpan,
				ARScalarIds.OvenPlateModeOffset,
				ARScalarIds.OvenPlateModeCompensation,
				ARScalarIds.OvenSolidSampleModeSpan,
				ARScalarIds.OvenSolidSampleModeOffset,
				ARScalarIds.OvenSolidSampleModeCompensation,
				ARScalarIds.PeltierConcentricCylindersSpan,
				ARScalarIds.PeltierConcentricCylindersOffset,
				ARScalarIds.PeltierConcentricCylindersCompensation,
				ARScalarIds.UHPSpan,
				ARScalarIds.UHPOffset,
				ARScalarIds.UHPCompensation,
				ARScalarIds.EHPSpan,
				ARScalarIds.EHPOffset,
				ARScalarIds.EHPCompensation,
				ARScalarIds.StarchCellSpan,
				ARScalarIds.StarchCellOffset,
				ARScalarIds.StarchCellCompensation,
				ARScalarIds.ArMagnetoSpan,
				ARScalarIds.ArMagnetoOffset,
				ARScalarIds.ArMagnetoCompensation,
				ARScalarIds.ArEhcSpan,
				ARScalarIds.ArEhcOffset,
				ARScalarIds.ArEhcCompensation,
				ARScalarIds.ArHumiditySpan,
				ARScalarIds.ArHumidityOffset,
				ARScalarIds.ArHumidityCompensation,
				ARScalarIds.UPPCoolingFluidAirCooled
			};

			// The circulator set temperature is shown only when the circulator is in Manual mode.
			if (bucket.Contains(ARScalarIds.UPPFluidCirculatorOperatingMode))
			{
				if (bucket.Get(ARScalarIds.UPPFluidCirculatorOperatingMode).GetInt() != (int)UppTemperatureControlMode.Manual)
				{
					list.Add(ARScalarIds.UPPCirculatorSetTemperature);
				}
			}

			//Bug 19300 AR- Temperature options ( Temperature Control mode) dialog doesn't appear for protected systems . 
			//The temperature options dialog is not visible for protected systems. For those systems, 
			//we don't want to show the control mode since there is only one choice.
			if (bucket.Contains(ARScalarIds.ARTemperatureSystemDisplayName))
			{
				// When a system display name is present there is only one control mode, so the
				// control choice is hidden.
				list.Add(ARScalarIds.TemperatureControl);
			}

			return list;
		}

		/// <summary>Set from another instance. Use this instead of assignment to be sure scalars can be properly merged.</summary>
		public void Set(TemperatureOptions source)
		{
			CheckParameter.ForNull(source);

			ScalarBucket.Merge(source.ScalarBucket);
		}

		#endregion

		/// <summary>Clone itself.</summary>
		public override IArBaseOptions Clone()
		{
			return new TemperatureOptions(this);
		}

		private void InitializeScalars(ArInstrument instrument)
		{
			AddScalar(TemperatureWaitToleranceScalarId, instrument);
			AddScalar(TemperatureWaitDurationScalarId, instrument);
		}

		#region Private properties and enums

		private static readonly Guid TemperatureWaitToleranceScalarId = ARScalarIds.ARTemperatureWaitTolerance;
		private static readonly Guid TemperatureWaitDurationScalarId = ARScalarIds.ARTemperatureWaitDuration;

		/// <summary>
		/// Both scalars in this list are also added by InitializeScalars, so the two must be
		/// changed together.
		/// </summary>
		private static readonly Guid[] ScalarIdsToUpdate = new[] { TemperatureWaitToleranceScalarId, TemperatureWaitDurationScalarId };

		#endregion
	}
}
