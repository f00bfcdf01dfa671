/*
 * Adapts the generic geometry gap wrapper to the ARES-G2 and RSA DMA instruments. It chooses
 * linear stress and strain constant ids for RSA DMA and converts those constants into the units
 * each instrument type expects. It also exposes clamp-specific details such as gap direction and
 * gap name. All computed values fall back to 0, false or an empty string when the geometry is
 * missing or invalid, or the instrument type does not apply.
 */
using System;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	public class AresGeometryGapWrapper : GeometryGapWrapper
	{
		private readonly bool isRSADMA;
		private readonly AresG2Instrument ares;
		private const double siToCgs = 10;

		public AresGeometryGapWrapper(AresG2Instrument instrument) : base(instrument)
		{
			// The overrides below read ares and isRSADMA, so both are assigned before
			// CalculateFactors is called.
			ares = instrument;
			isRSADMA = instrument.IsRSADMA;
			CalculateFactors();
		}

		public override bool IsValid
		{
			get
			{
				// Valid only with a geometry manager and a current geometry, and only when the gap
				// in use is a number; a NaN gap counts as invalid.
				if (Instrument.GeometryManager == null)
					return false;
				else
					return CurrentGeometry != null && !double.IsNaN(GapToUse);
			}
		}

		public InstrumentType InstrumentType
		{
			get { return ares.InstrumentType; }
		}

		public override Guid StressConstantId
		{
			get { return isRSADMA ? RheologyScalarIds.LinearStressConstant : base.StressConstantId; }
		}

		public override Guid StrainConstantId
		{
			get { return isRSADMA ? RheologyScalarIds.LinearStrainConstant : base.StrainConstantId; }
		}

		public bool HasOrientationAngle
		{
			get { return GeometryAresG2Helper.HasOrientationAngle(CurrentGeometry); }
		}

		public double OrientationAngle
		{
			get { return GeometryAresG2Helper.OrientationAngle(CurrentGeometry); }
		}

		public override double StressConstantInstrumentUnits
		{
			get
			{
				// Stays 0 when the wrapper is invalid or the instrument is neither type. Example:
				// on an AresG2, a StressConstant of 2 gives 2 × 9.80665e-05 × 10 = 0.00196133.
				double result = 0.0;
				if (IsValid)
				{
					if (InstrumentType == InstrumentType.AresG2)
						result = StressConstant *
							9.80665e-05 * siToCgs;
					else if (isRSADMA)
						result = StressConstant *
							0.00980665 * siToCgs;
				}
				return result;
			}
		}

		public override double StrainConstantInstrumentUnits
		{
			get
			{
				// The AresG2 value passes through unchanged; RSA DMA scales by 0.001, so 5 becomes
				// 0.005; any other type gives 0.
				double result = 0.0;
				if (IsValid)
				{
					if (InstrumentType == InstrumentType.AresG2)
						result = StrainConstant; /* radians -> radians */
					else if (isRSADMA)
						result = StrainConstant * 0.001;
				}
				return result;
			}
		}

		public bool SendToInstrument()
		{
			if (CurrentGeometry != null)
			{
				Instrument.SendGeometry(CurrentGeometry);
				return true;
			}
			else
				return false;
		}

		public bool SendToolExpansion()
		{
			if (CurrentGeometry != null)
			{
				Instrument.SendGeometry(CurrentGeometry);
				return true;
			}
			else
				return false;

		}

		public bool InvertFlag
		{
			get
			{
				// True only on RSA_DMA with a clamp geometry whose gap direction is -1; any other
				// direction, geometry or instrument gives false.
				if (InstrumentType == InstrumentType.RSA_DMA)
				{
					IDmaClamp clamp = CurrentGeometry as IDmaClamp;
					if (clamp != null)
					{
						int gd = DMAClampHelpers.GapDirection(clamp);
						return gd == -1;
					}
				}
				return false;
			}
		}

		public string DMAClampGapName
		{
			get
			{
				// Empty unless the instrument is RSA_DMA and the current geometry is a
				// DMAClampGeometry.
				string result = string.Empty;
				if (InstrumentType == InstrumentType.RSA_DMA)
				{
					DMAClampGeometry dmaClampGeom = CurrentGeometry as DMAClampGeometry;
					if (dmaClampGeom != null)
						result = DMAClampHelpers.GetGapName(dmaClampGeom);
				}
				return result;
			}
		}
	}
}
