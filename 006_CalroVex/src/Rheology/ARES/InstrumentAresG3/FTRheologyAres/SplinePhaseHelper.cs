using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
	/// <summary>
	/// This class helps with phase correction interpolation.
	/// When online, the current result's calibration bucket will have scalars read from the instrument.
	/// When off line, the scalars that had previoiusly been read in the pool will be available as before.
	/// The phase correction is performed by using a Hermite spline.
	///	Two lists of scalars are read: torque frequencies and normal force frequencies.
	/// </summary>
	internal class SplinePhaseHelper
	{
		readonly IResultsZone resultsZone;
		readonly ScalarBucket splineScalars;
		readonly TAMatrix splineMatrixTq, splineMatrixNrm;
		readonly List<double> freqListTq, freqListNrm;

		/// <summary>
		/// Column order of the torque matrix; the iFreq..iStiffDer constants below index these
		/// positions, so reordering one requires reordering the other.
		/// </summary>
		private static readonly TocDef[] tdSplineTq = new TocDef[]{
			TocDef.cuSplineFreq, TocDef.cuSplinePhase, TocDef.cuSplineStiffModulus, TocDef.cuSplinePhaseDer, TocDef.cuSplineStiffModulusDer};
		private const int iFreq=0,iPhase=1,iStiff=2,iPhaseDer=3,iStiffDer=4;

		/// <summary>
		/// Column order of the normal force matrix, matched by iFreqNrm..iPhaseDerNrm.
		/// </summary>
		private static readonly TocDef[] tdSplineNrm = new TocDef[]{
			TocDef.cuSplinePhaseFreqNm,	TocDef.cuSplinePhaseNm,TocDef.cuSplinePhaseDerNm};
		private const int iFreqNrm=0,iPhaseNrm=1,iPhaseDerNrm=2;

		internal SplinePhaseHelper(IResultsZone step, bool isOnline)
		{
			resultsZone = step;
			splineScalars = getBucket(isOnline);
			IsValid = checkBucket(splineScalars);

			freqListNrm = new List<double>();
			freqListTq = new List<double>();

			// When the bucket lacks any required scalar, both matrices stay null and both
			// frequency lists stay empty, so callers must check IsValid before interpolating.
			if(IsValid) {
				splineMatrixTq = buildSplineMatrixTq(ref freqListTq);
				splineMatrixNrm = buildSplineMatrixNrm(ref freqListNrm);
			}
		}


		/// <summary>
		/// Test if this calibration bucket knows about these scalars.
		/// </summary>
		/// <param name="sb">Scalar bucket with calibration information</param>
		/// <returns>true if all are found</returns>
		private bool checkBucket(ScalarBucket sb)
		{
			foreach(TocDef td in tdSplineTq) {
				Guid g = AresG3ID.AresG3GuidFromTocDef(td);
				if(!sb.Contains(g)) return false;
			}

			foreach(TocDef td in tdSplineNrm) {
				Guid g = AresG3ID.AresG3GuidFromTocDef(td);
				if(!sb.Contains(g)) return false;
			}

			return true;
		}

		/// <summary>
		/// Online--get scalar bucket from instrument. Offline--get the bucket from the results file's options.
		/// </summary>
		/// <param name="isOnline">true if online.</param>
		/// <returns>The scalar bucket.</returns>
		private ScalarBucket getBucket(bool isOnline)
		{
			if(isOnline) {
				// Online mode assumes the application exposes an AresG3 instrument; any other
				// instrument makes the casts yield null.
				IHasInstrument app = MainApp.App as IHasInstrument;
				AresG3Instrument ins = app.Instrument as AresG3Instrument;
				return ins.CalScalars.Bucket;
			} else {
				IHasOptions rfm = (IHasOptions)((IResultsZoneMain)resultsZone).File;
				return rfm.Options.ScalarPool.MainBucket;
			}
		}


		/// <summary>
		/// Build a matrix of data.
		/// This assumes we are looking at a torque sweep.
		/// </summary>
		/// <returns>Matrix filled with data.</returns>
		private TAMatrix buildSplineMatrixTq(ref List<double> freqList)
		{
			Scalar freqScalar = splineScalars[AresG3ID.AresG3GuidFromTocDef(TocDef.cuSplineFreq)];
			int rowCount = freqScalar.Count;

			TAMatrix matrix = new TAMatrix(rowCount,tdSplineTq.Length);
			for(int i=0;i<rowCount;i++) freqList.Add(freqScalar.GetDouble(i));

			for(int i=0;i<tdSplineTq.Length;i++) {
				TocDef td = tdSplineTq[i];
				Scalar s = splineScalars[AresG3ID.AresG3GuidFromTocDef(td)];
				for(int j=0;j<rowCount;j++)
					matrix[j,i] = s.GetDouble(j);
			}

			return matrix;
		}

		/// <summary>
		/// Normal force sweep
		/// </summary>
		/// <returns>Matrix filled with data.</returns>
		private TAMatrix buildSplineMatrixNrm(ref List<double> freqList)
		{
			Scalar freqScalar = splineScalars[AresG3ID.AresG3GuidFromTocDef(TocDef.cuSplinePhaseFreqNm)];
			int rowCount = freqScalar.Count;

			TAMatrix matrix = new TAMatrix(rowCount,tdSplineNrm.Length);
			for(int i=0;i<rowCount;i++) freqList.Add(freqScalar.GetDouble(i));

			for(int i=0;i<tdSplineNrm.Length;i++) {
				TocDef td = tdSplineNrm[i];
				Scalar s = splineScalars[AresG3ID.AresG3GuidFromTocDef(td)];
				for(int j=0;j<rowCount;j++)
					matrix[j,i] = s.GetDouble(j);
			}

			return matrix;
		}

		static internal void SendToBucket(ISuperTartDB tart, ScalarBucket sb)
		{
			// Torque
			int dataCount = tart.GetObjQty(TocDef.cuSplineFreq);
			foreach(TocDef td in tdSplineTq) {
				Guid g = AresG3ID.AresG3GuidFromTocDef(td);
				if(!sb.Contains(g)) sb.Add(g);
				Scalar scal = sb[g];
				scal.Count = dataCount;
				tart.TartDic.Add(td);
				// This blocks until the instrument answers each object; the values are read only
				// after the pull completes.
				tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(td, 0, dataCount - 1).Wait();
				// The cast assumes each object comes back as a float array of at least dataCount
				// entries.
				float[] values = (float[])tart.GetObject(td);
				for(int i=0;i<dataCount;i++)
					scal.SetValue(i,values[i]);
			}

			// Normal Force
			dataCount = tart.GetObjQty(TocDef.cuSplinePhaseFreqNm);
			foreach(TocDef td in tdSplineNrm) {
				Guid g = AresG3ID.AresG3GuidFromTocDef(td);
				if(!sb.Contains(g)) sb.Add(g);
				Scalar scal = sb[g];
				scal.Count = dataCount;
				tart.TartDic.Add(td);
				tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(td, 0, dataCount - 1).Wait();
				float[] values = (float[])tart.GetObject(td);
				for(int i=0;i<dataCount;i++)
					scal.SetValue(i,values[i]);
			}
		}

		static internal void MoveToOptions(ResultsFile rf, ScalarBucket calScalarBucket)
		{
			// All copies happen inside one transaction on the results file.
			using(Transaction.On(rf)) {
				ScalarBucket options = rf.Options.ScalarPool.MainBucket;

				foreach(TocDef td in tdSplineTq) {
					Guid g = AresG3ID.AresG3GuidFromTocDef(td);
					// Existing entries in the file options are replaced by the calibration
					// bucket's scalars for every spline key.
					options[g] = calScalarBucket[g];
				}

				foreach(TocDef td in tdSplineNrm) {
					Guid g = AresG3ID.AresG3GuidFromTocDef(td);
					options[g] = calScalarBucket[g];
				}
			}
		}

		internal bool IsValid { get; private set; }
		internal bool PhaseCorrectionTq(double frequency, out double phaseCorrection, out double magCorrection)
		{
			bool success = true;
			phaseCorrection = magCorrection = double.NaN;

			// Table uses Hz.
			int row = freqListTq.BinarySearch(frequency);

			// If we hit it dead on, use these results.
			if(row >= 0) {
				phaseCorrection = splineMatrixTq[row,iPhase];
				magCorrection = splineMatrixTq[row,iStiff];
				return success;
			}

			// Can't find it, but monitor bounds.
			row = ~row;
			// Row 0 lies below the table and RowCount lies above it; both fail because there is no
			// extrapolation.
			if(row > 0 && row < splineMatrixTq.RowCount) {
				// Using a Hermite spline corrector 
				// http://en.wikipedia.org/wiki/Cubic_Hermite_spline
				//
				// Translate to local translated frame
				double low = splineMatrixTq[row - 1,iFreq];
				double hi = splineMatrixTq[row,iFreq];
				// Normalises the frequency to 0..1 within the bracket, so 5 Hz between 1 and 10 Hz
				// gives x = 4/9. Equal neighbouring frequencies would divide by zero.
				double x = (frequency - low) / (hi - low);

				// Perform the real calculation.
				double p0 = splineMatrixTq[row - 1,iPhase];
				double p1 = splineMatrixTq[row,iPhase];
				// Tangents are used as stored and are not scaled by (hi - low). This is only
				// correct when the table derivatives are already expressed per unit of x.
				double m0 = splineMatrixTq[row - 1,iPhaseDer];
				double m1 = splineMatrixTq[row,iPhaseDer];
				phaseCorrection = hermiteSpline(x,p0,p1,m0,m1);

				double e0 = splineMatrixTq[row - 1,iStiff];
				double e1 = splineMatrixTq[row,iStiff];
				double f0 = splineMatrixTq[row - 1,iStiffDer];
				double f1 = splineMatrixTq[row,iStiffDer];
				magCorrection = hermiteSpline(x,e0,e1,f0,f1);
			} else
				success = false;

			return success;
		}

		internal bool PhaseCorrectionNrm(double frequency, out double phaseCorrection)
		{
			bool success = true;
			phaseCorrection = double.NaN;

			// Table uses Hz.
			int row = freqListNrm.BinarySearch(frequency);

			// If we hit it dead on, use these results.
			if(row >= 0) {
				phaseCorrection = splineMatrixNrm[row,iPhaseNrm];
				return success;
			}

			// Can't find it, but monitor bounds.
			row = ~row;
			// The same bracketing rule applies here: there is no extrapolation below the first or
			// above the last normal force frequency.
			if(row > 0 && row < splineMatrixNrm.RowCount) {
				// Using a Hermite spline corrector 
				// http://en.wikipedia.org/wiki/Cubic_Hermite_spline
				//
				// Translate to local translated frame
				double low = splineMatrixNrm[row - 1,iFreqNrm];
				double hi = splineMatrixNrm[row,iFreqNrm];
				double x = (frequency - low) / (hi - low);

				// Perform the real calculation.
				double p0 = splineMatrixNrm[row - 1,iPhaseNrm];
				double p1 = splineMatrixNrm[row,iPhaseNrm];
				double m0 = splineMatrixNrm[row - 1,iPhaseDerNrm];
				double m1 = splineMatrixNrm[row,iPhaseDerNrm];
				phaseCorrection = hermiteSpline(x,p0,p1,m0,m1);
			} else
				success = false;

			return success;
		}

		/// <summary>
		/// This is the cubic Hermite basis on the unit interval: it returns y0 at x=0 and y1 at x=1
		/// with end slopes t0 and t1. For example, at x=0.5 with zero slopes it returns the average
		/// of y0 and y1.
		/// </summary>
		static double hermiteSpline(double x,double y0, double y1, double t0, double t1)
		{
			double xx = x*x;
			double xxx = xx * x;
			double xxx2 = xxx + xxx;
			double xx3 = 3.0 * xx;

			double result =	(xxx2 - xx3 + 1.0) * y0 + 
							(xxx - xx - xx + x) * t0 +
							(xx3 - xxx2) * y1 + 
							(xxx - xx) * t1;
			return result;
		}

	}
}
