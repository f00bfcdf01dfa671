/*
 * Exposes the instrument's calibration values and calibration dates as scalars in a bucket, each
 * backed by an entry in the instrument's tart database through a TartValueScalarDictionary. The
 * constructor takes the tart from the instrument, builds the scalars and makes them all visible.
 * Spline phase values are copied in later by a separate call to InitScalarsDeferred.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	sealed class AresCalScalars : InstrControlBase, ITartInstrControlBase
	{
		public static Guid TartBucketGuid = new Guid("4D431488-FCB4-4e5f-8D87-6FB795566CB4");

		private readonly ISuperTartDB tart;
		private TartValueScalarDictionary tvsd;
		internal enum EOTState
		{
			Idle,
			Pending,
			Done
		};
		internal EOTState EOBrisaTotate { get; set; }

		readonly List<Guid> optionScalarSet = new List<Guid>();

		internal AresCalScalars(IInstrument instr)
			: base(instr, TartBucketGuid)
		{			
			EOBrisaTotate = EOTState.Idle;
			// instr must be an AresG3Instrument. The tart is set before initScalars runs, and
			// initScalars passes this object to the dictionary.
			tart = (instr as AresG3Instrument).SuperTart;
			initScalars();
			Bucket.SetAllScalarsVisible(true);
		}

		protected override void initScalars()
		{
			base.initScalars();
			tvsd = new TartValueScalarDictionary(this);

			// Values are appended before dates. The option set is taken afterwards, so it lists
			// every scalar in the bucket, including any added by base.initScalars.
			foreach (TocDef td in CalibrationTocDef.AresCalValues)
				tvsd.AppendScalar(td);

			foreach (TocDef td in CalibrationTocDef.AresCalDates)
				tvsd.AppendScalar(td);

            // List that stores all variables on the Calibration side.
            foreach (Scalar s in Bucket)
				optionScalarSet.Add(s.Id);
		}

		/// <summary>
		/// Sends the spline phase values from the tart to the bucket.
		/// </summary>
		public void InitScalarsDeferred()
		{
			CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres.SplinePhaseHelper.SendToBucket(tart, Bucket);
		}

		public ISuperTartDB Tart
		{
			get { return tart; }
		}

		public TartValueScalarDictionary TartScalarDic
		{
			get { return tvsd; }
		}

		public override List<Guid> OptionScalarSet
		{
			get { return optionScalarSet; }
		}
	}
}
