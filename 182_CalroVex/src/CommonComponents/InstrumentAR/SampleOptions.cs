using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>Sample options for instruments that support dialogs (currently AR and DSR)</summary>
	/// <remarks>NOTE: The only real use of this class/interface is to provide a common interface between AR, SR and DSR instruments so
	/// the common code in MVVM can work the same way with their scalar dialogs. Otherwise it would have to be custom code for each instrument type.
	/// There may be better ways for all to occur in the future, but this solves the problem/supports development nicely at the moment.</remarks>
	public class SampleOptions : BaseOptions, IArSampleOptions
	{
		/// <summary>
		/// Only these two scalars belong to sample options; the loops over ScalarIds in this class
		/// depend on this list.
		/// </summary>
		private static readonly Guid FluidDensityScalarId = General.ScalarIds.SampleFluidDensity;
		private static readonly Guid PoissonsRatioScalarId = General.ScalarIds.SamplePoissonsRatio;

		private static readonly Guid[] ScalarIds = new[]
		{
			FluidDensityScalarId,
			PoissonsRatioScalarId
		};

		/// <summary>Constructs the instrument options.</summary>
		public SampleOptions(ScalarPool scalarPool, IInstrumentAr instrument)
			: base(scalarPool)
		{
			CheckParameter.ForNull(scalarPool);

			// Set before the bucket is made; a non-ArInstrument is stored as null.
			SetInstrument(instrument);

			// Shares the sample options bucket with any other instance built on this pool.
			ScalarBucket = scalarPool.AddBucket(ArOptions.OptionsBucketGuid);

			InitializeScalars();
		}

		/// <summary>Constructor that copies
		/// <para /> NOTE: This new instance has its own pools/buckets, so updating values in this new instance will NOT
		/// affect the source instance. To update the actual options, update through the source instance only.</summary>
		public SampleOptions(SampleOptions source)
		{
			// The copy does not take the source's instrument, so SelectedGeometryChanged does
			// nothing on a clone.
			ScalarBucket = ScalarPool.AddBucket(ArOptions.OptionsBucketGuid);
			ScalarBucket.Merge(source.ScalarBucket);
		}

		/// <summary>Constructor that creates the internal buckets, but does not initialize them with scalars.</summary>
		public SampleOptions()
		{
			ScalarBucket = new ScalarBucket(ArOptions.OptionsBucketGuid);
			// Unlike the gap and temperature options, this constructor adds the scalars.
			InitializeScalars();
		}

		#region ISampleOptions

		/// <summary>Density</summary>
		public double SampleDensity
		{
			get => ScalarBucket[FluidDensityScalarId].GetDouble();
			set => ScalarBucket[FluidDensityScalarId].SetValue(value);
		}

		/// <summary>PoissonsRatio</summary>
		public double PoissonsRatio
		{
			get => ScalarBucket[PoissonsRatioScalarId].GetDouble();
			set => ScalarBucket[PoissonsRatioScalarId].SetValue(value);
		}

		private ArInstrument Instrument { get; set; }

		public void SetInstrument(IInstrumentAr instrument)
		{
			Instrument = instrument as ArInstrument;
		}

		/// <summary>Set from another instance. Use this instead of assignment to be sure scalars can be properly merged.</summary>
		public void Set(IArSampleOptions source)
		{
			CheckParameter.ForNull(source);

			// Merge copies values, so later changes to the source are not seen here.
			ScalarBucket.Merge(source.GetScalarBucket());
		}

		/// <summary>
		/// Selected geometry changed.
		/// </summary>
		public void SelectedGeometryChanged()
		{
			// Without an instrument or a selected geometry, nothing is copied.
			CopyToGeometry(GetSelectedGeometry());
		}

		/// <summary>
		/// Copy values from  this sample options to the geometry
		/// </summary>
		/// <param name="geometry">target geometry</param>
		public void CopyToGeometry(IGeometry geometry)
		{
			CopyToGeometry(geometry as IGeometryScalars);
		}

		/// <summary>
		/// Copies the sample's options to the sample.
		/// </summary>
		/// <remarks>This obvious is done to keep the sample in sync with options, and needs to be called after the options are updated.</remarks>
		/// <param name="sample">An instance of a Sample class to copy the scalars into.</param>
		public void CopyToSample(Sample sample)
		{
			// Samples that do not implement ISampleScalarUpdate are skipped without notice.
			if (sample is ISampleScalarUpdate scalarUpdate)
			{
				foreach (var id in ScalarIds)
				{
					// The pool, not the bucket, is passed; the receiver reads the current value
					// from it.
					scalarUpdate.OnRelatedScalarChanged(id, ScalarPool);
				}
			}
		}

		protected override void CheckAllScalarsPresent()
		{
			// Adds any scalar that is missing, as after deserializing older data, without changing
			// the values already present.
			foreach (var id in ScalarIds)
			{
				if (!ScalarBucket.Contains(id))
				{
					ScalarBucket.Add(id);
				}
			}
		}

		#endregion

		private void InitializeScalars()
		{
			foreach (var id in ScalarIds)
			{
				ScalarBucket.Add(id);
			}
		}

		private IGeometryScalars GetSelectedGeometry()
		{
			IGeometryScalars geometry = null;
			// Both the instrument and its geometry manager may be null; either gives a null
			// geometry.
			if (Instrument != null && Instrument.GeometryManager != null)
			{
				geometry = Instrument.GeometryManager.SelectedGeometry as IGeometryScalars;
			}

			return geometry;
		}

		/// <summary>Clone itself.</summary>
		public override IArBaseOptions Clone()
		{
			return new SampleOptions(this);
		}

		private void CopyToGeometry(IGeometryScalars geometry)
		{
			if (geometry != null)
			{
				foreach (var id in ScalarIds)
				{
					// Each geometry is told about each sample scalar so it can refresh values that
					// depend on it.
					geometry.OnRelatedScalarChanged(id, ScalarPool);
				}
			}
		}
	}
}
