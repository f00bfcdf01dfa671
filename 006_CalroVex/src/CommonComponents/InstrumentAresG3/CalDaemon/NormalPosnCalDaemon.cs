/*
 * Calibrates the normal spring position offset. It writes trial offsets to the instrument and
 * reads back the total spring position. Start saves the stored offset as previousOffset and
 * subscribes to position changes. Update pushes a trial offset and restarts the tick count, so
 * CurrentOffset stays NaN until the readings settle. CalculateAsync bisects offsets between 1 and
 * 2 to find where the reading crosses zero. Commit saves the last trial offset. Close puts back
 * previousOffset if the last trial differs from it.
 */
using MathNet.Numerics;
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.CalDaemon
{
    public class NormalPosnCalDaemon : CalDaemonBase
	{
		/// <summary>
		/// After each Update, the first six position change events are ignored; the seventh is the
		/// first one published.
		/// </summary>
		const int UpdateTicks = 5;
			
		bool canCommit;
		/// <summary>
		/// The change-event handler increments this while Update resets it, so it is volatile and
		/// incremented with Interlocked.
		/// </summary>
		volatile int tickCnt = 0;
		double lastOffset = double.NaN;
		double previousOffset = double.NaN;
		/// <summary>
		/// Non-null only while CalculateAsync is running; CancelCalculate and FindZeroAsync use it.
		/// </summary>
		CancellationTokenSource calcCancel = null;
		
		public NormalPosnCalDaemon(TartDBWrapperG3.ISuperTartDB superTart) : base(superTart)
		{
			CurrentOffset = CalculatedOffset = double.NaN;
			CalTocDef = TartDBWrapperG3.TocDef.DSP_NRM_SPRG_POS_CAL;
		}

		public event CalDoubleChanged OnPositionChng;
		public event CalDoubleChanged OnOffsetChng;

		public override bool CanCommit{ get => canCommit; }
		public double CurrentOffset{ get; private set; }
		public double CalculatedOffset{ get; private set; }

		public override bool Start()
		{
			IsCalibrating = true;
			canCommit = false;
			tart.TartDic.Add(TartDBWrapperG3.TocDef.DSP_NRM_SPRG_POS_OFFSET);
			previousOffset = tart.TartDic[TartDBWrapperG3.TocDef.DSP_NRM_SPRG_POS_OFFSET].GetDouble();
			CurrentOffset = previousOffset;
			DebugNotify($" NormalPosnCalDaemon.Start() Previous = {previousOffset:F4}");
			SetTransducerMode(CalMode.TORQUE_FRT | CalMode.NORMAL_SPRING);
			tart.TartDic.Add(TartDBWrapperG3.TocDef.DSP_NRM_SPRNG_TOTAL_POS);
			tart.TartDic[TartDBWrapperG3.TocDef.DSP_NRM_SPRNG_TOTAL_POS].OnValueChanged += NormalPosnCalDaemon_OnValueChanged;
			return true;
		}

		public override bool Close()
		{
			DebugNotify($"NormalPosnCalDaemon.Close() previousOffset: {previousOffset} lastOffset: {lastOffset}");
			tart.TartDic[TartDBWrapperG3.TocDef.DSP_NRM_SPRNG_TOTAL_POS].OnValueChanged -= NormalPosnCalDaemon_OnValueChanged;
			// After a Commit, previousOffset equals lastOffset, so nothing is restored.
			if(!lastOffset.EqualishTo(previousOffset))
				Restore();
			CancelCalculate();
			IsCalibrating = false;
			return true;
		}
		public override async void Update(double x)
		{
			DebugNotify($"NormalPosnCalDaemon Update {x:F4}");
			lastOffset = x;
			tickCnt = 0;
			// Stays NaN until a settled reading arrives; dq returns this value.
			CurrentOffset = double.NaN;
			tart.PushFloatObject(TartDBWrapperG3.TocDef.DSP_NRM_SPRG_POS_OFFSET,(float) x,true);
			PutSettings();
			await Task.Delay(1000);
		}

		public override bool Commit()
		{
			// lastOffset is finite once Update has run at least once; canCommit is not checked
			// here.
			if (lastOffset.IsFinite())
			{
				DebugNotify($"NormalPosnCalDaemon.Commit()");
				SaveCalConstant(TartDBWrapperG3.TocDef.DSP_NRM_SPRG_POS_OFFSET,	lastOffset);
				previousOffset = lastOffset;
				SetCalDate();
				DoTDBSave();
				return true;
			}
			return false;
		}
		public override bool Restore()
		{
			DebugNotify("NormalPosnCalDaemon.Restore()");
			SaveCalConstant(TartDBWrapperG3.TocDef.DSP_NRM_SPRG_POS_OFFSET, previousOffset);
			CurrentOffset = double.NaN;
			return true;
		}

		public override async Task<bool> CalculateAsync()
		{
			calcCancel = new CancellationTokenSource();
			CalculatedOffset = double.NaN;
			try
			{
				// Searches between offsets 1 and 2 and stops once the bracket is narrower than
				// 0.001.
				CalculatedOffset = await FindZeroAsync(1, 2, .001);
			}
			catch (Exception ex)
			{
				DebugNotify("FindZeroAsync() exception: "+ex.Message);
			}
			// Cleared so a later CancelCalculate returns false.
			calcCancel = null;
			return CalculatedOffset.IsFinite();
		}
		public override bool CancelCalculate()
		{
			DebugNotify("NormalPosnCalDaemon.CancelCalculate()");
			if (calcCancel != null && !calcCancel.IsCancellationRequested)
			{
				calcCancel.Cancel();
			return true;
			}
			return false;
		}
		private void NormalPosnCalDaemon_OnValueChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			double read = tart.TartDic[TartDBWrapperG3.TocDef.DSP_NRM_SPRNG_TOTAL_POS].GetDouble();
			// Increment returns the new count, so subtracting 1 gives the old one. Example: events
			// 1 to 6 see 0 to 5 and are skipped; event 7 sees 6 and is published.
			if (Interlocked.Increment(ref tickCnt) - 1 > UpdateTicks)
			{
				CurrentOffset = read;
				OnPositionChng?.Invoke(CurrentOffset ) ;
			}
		}

		/// <summary>
		/// Bisection. Each dq probe takes 8 s, and each loop halves the width-1 bracket. Ten loops
		/// give a width of 1/1024, about 0.00098, below 0.001. That is 12 probes, roughly 96 s.
		/// </summary>
		private async Task<double> FindZeroAsync(double x1, double x2, double epsilon)
		{
			int cnt = 0;
			double xzero   = double.NaN;
			double xa = x1;
			double xc = x2;
			double xb = 0.5 * (x1 + x2);

			// A NaN reading makes Math.Sign throw; CalculateAsync catches this and leaves
			// CalculatedOffset NaN.
			double ya = await dq(xa);
			if (calcCancel.IsCancellationRequested) return xzero;
			double yc = await dq(xc);
			// Without a sign change between the two ends there is no bracket: NaN is returned and
			// canCommit stays false.
			if (Math.Sign(ya) == Math.Sign(yc)) return xzero;
			
			
			double deltaX;
			do
			{
				if (calcCancel.IsCancellationRequested)
				{
					break;
				}
				cnt++;
				double yb = await dq(xb);

				// The root lies in whichever half shows the sign change. The next probe is the
				// midpoint of the new bracket.
				if (Math.Sign(ya) != Math.Sign(yb))
				{
					xc = xb;
					yc = yb;
					xb = 0.5 * (xa + xb);
				}
				else if (Math.Sign(yb) != Math.Sign(yc))
				{
					xa = xb;
					ya = yb;
					xb = 0.5 * (xb + xc);
				}
				else
				{
					break; 
				}
				deltaX = xc - xa;
			} while (deltaX > epsilon);
			// A cancel inside the loop also reaches this line, returning the midpoint of the
			// current bracket.
			xzero = 0.5 * (xc + xa);
			canCommit = true;
			return xzero;
		}
		/// <summary>
		/// Reports the trial offset, applies it, waits 8 s for readings to settle, then returns
		/// CurrentOffset.
		/// </summary>
		private async Task<double> dq(double x)
		{
			OnOffsetChng?.Invoke(x);
			Update(x);
			await Task.Delay(8000);
			return CurrentOffset;
		}
	}
}
