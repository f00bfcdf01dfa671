/*
 * Calibrates the torque transducer motor constant. Start loads the stored constant as the current
 * value and sets the transducer mode and torque range. Each Update takes a reference voltage and
 * recomputes the constant from it. Commit saves the constant only when it lies in the accepted
 * range, then saves the database; Restore is not supported.
 */
using System;
using MathNet.Numerics;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.General;
using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using TDO = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
	public class TorqueXducerMotorCalDaemon : CalDaemonBase
	{
		public TorqueXducerMotorCalDaemon(ISuperTartDB superTart) : base(superTart)
		{
			CalTocDef = TDO.CAL_XDUCER_TQ_VERIF_VRMS;
		}

		public double VRef1000 {get;private set;}

		#region CalDaemonBase

		public override bool Start()
		{
			VRef1000 = 0;
			IsCalibrating = true;
			
			// Adds the constant to the dictionary so the next line can read it.
			tart.TartDic.Add(TDO.CAL_XDUCER_TQ_CONST);
			
			previousCalValue = tart.TartDic[TDO.CAL_XDUCER_TQ_CONST].GetDouble();
			
			// Until the first Update, the current value is the stored constant, so CanCommit
			// reflects that stored value.
			TorqueTransducerMotorConstant = previousCalValue;
			DebugNotify("CAL_XDUCER_TQ_CONST previousCalValue = "+previousCalValue.ToString());
			SetTransducerMode(CalMode.TORQUE_FRT | CalMode.NORMAL_FRT);
			SetTorqueXducerRange(2);
			return true;
		}

		public override bool Close()
		{
			IsCalibrating = false;
			return true;
		}

		public override bool CanCommit 
		{
			get
			{
				// The bounds are inclusive, and a NaN constant fails both comparisons, so it
				// cannot be committed.
				return TorqueTransducerMotorConstant >= 1944 &&
					TorqueTransducerMotorConstant <= 2376;
			}
		}

		public override bool Commit()
		{
			if (CanCommit)
			{
				if (SaveCalConstant(TDO.CAL_XDUCER_TQ_CONST,TorqueTransducerMotorConstant))
				{
					DebugNotify("Commit CAL_XDUCER_TQ_CONST previousCalValue = "+TorqueTransducerMotorConstant.ToString());
					// Only after a successful save does the committed value become the new
					// previous value.
					previousCalValue = TorqueTransducerMotorConstant;
					return DoTDBSave();
				}
			}
			return false;
		}

		public override bool Restore()
		{
			throw new NotSupportedException();
		}
		#endregion
		// alarm if not in range .001 - 1.0
		public bool IsValidVoltage(double volts)
		{
			// Both ends of the range are accepted.
			return volts >= 0.001 && volts <= 1.0;		
		}
		

		public override void Update(double x)
		{
			VRef1000 = x;
			calculateCalValue();
		}

		public double TorqueTransducerMotorConstant
		{
			get; private set;
		}
		
		#region private
		/// <summary>
		/// Example: VRef1000 = 0.25 gives vread = 0.25 / 0.5 = 0.5 and a constant of 1000 / 0.5 =
		/// 2000, which is inside the commit range. A voltage that is infinite, NaN or close to zero
		/// gives NaN instead.
		/// </summary>
		private void calculateCalValue()
		{
			// compute readback from reference value
			if (VRef1000.IsFinite() && !VRef1000.IsZeroish())
				{
				double vread = VRef1000/0.5;
				TorqueTransducerMotorConstant = 1000/vread;
				}
			else
				TorqueTransducerMotorConstant = double.NaN;																															
		}

		/// <summary>
		/// Stays NaN until Start reads the stored constant.
		/// </summary>
		private double previousCalValue = double.NaN;
		#endregion // private
	}
}
