using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// DMATestChecker.  Verify valid DMA procedures, and provide convenience notifications
	/// </summary>
	internal class DMATestChecker
	{
		/// <summary>
		/// Check to see that the DMA procedure has a final temperature
		/// less than or equal to 400C in order to use Air Bearing Gas.
		/// Otherwise ask the user whether to continue with the selected Bearing Gas.
		/// </summary>
		/// <param name="dmaCntrl"></param>
		/// <param name="maxTemp"></param>
		/// <returns></returns>
		internal static bool FinalProcCheckDmaBearingGas(IDMAControl dmaCntrl, double maxTemp)
		{
			// recommend Nitrogen Bearing Gas if the DMA test goes above 400C.
			var bg = dmaCntrl.BearingGas;
			// Only air-type gases above 400 C trigger the prompt; any other gas, or exactly 400 C,
			// passes without asking.
			if ((bg == AresG2.BearingGasTypes.Air
				|| bg == AresG2.BearingGasTypes.CompressedAir) && maxTemp > 400.0)
			{
				var dr = TAMessageBox.Show(MainApp.App.MainForm,
					Resources.ProcedureCheckTitle,
					Resources.DMANitrogenRecommended,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				// Answering No rejects the procedure; Yes keeps the chosen gas.
				return (dr == DialogResult.Yes);
			}
			return true;
		}
		/// <summary>
		/// Check procedure to insure valid repeat blocks.
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		internal static bool CheckRepeatSteps(Procedure p)
		{
			string badRepeat;
			if (!checkRepeatSteps(p, out badRepeat))
			{
				TAMessageBox.Show(MainApp.App.MainForm,
					Resources.CheckRepeatSteps_InvalidRepeat,
					badRepeat,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Check the count of DMA points against a preset limit so that
		/// users do not accidentally exceed memory resources.
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		internal static bool CheckDMAPointCount(Procedure p)
		{
			int maxPts = 0;
			int ptCount;
			double transDataRate = 0.0;
			int effectiveDataRate = 0;
			int currentRepeat = 0;
			int repeatId = 0;
			// repCounts starts at zero for every step, so steps outside a repeat block count once.
			int[] repCounts = new int[p.StepCount];

			// scan for Range Repeat blocks, so each step knows how many loops it will actually execute...
			for (int i = 0; i < p.StepCount; i++)
			{
				Procedure currentStep = (Procedure)p.GetStep(i);
				if (currentStep.ProcedureType == ProcedureType.Conditioning &&
					(ProfileType)currentStep.RampType == ProfileType.RangeRepeat)
				{
					// GetRepeatCount fills effectiveDataRate with the repeat count and repeatId
					// with the first step of the block, reusing the variable named for the data
					// rate.
					ProcPoints.GetRepeatCount(currentStep, i, ref effectiveDataRate, ref repeatId);
					// Every step from the block start up to, but not including, the repeat step
					// gets the block's extra loop count.
					for (int j = repeatId; j < i; j++)
						repCounts[j] = effectiveDataRate;
				}
			}

			// Count the number of points involved for all steps other than DLev steps, and note
			// that points for DLev steps, when relevant, happen via DMA (which is not counted).

			try
			{
				// transDataRate carries over from the last DataLevel step to the conditioning
				// steps after it; before any DataLevel step it is 0, so those steps add no points.
				for (int i = 0; i < p.StepCount; i++)
				{
					ptCount = 0;
					Procedure currentStep = (Procedure)p.GetStep(i);

					if (currentStep.ProcedureType == ProcedureType.Conditioning)
					{
						ConditioningCntrlType ctype = (ConditioningCntrlType)currentStep.RampType;
						if (ctype == ConditioningCntrlType.DataLevel)
							ProcPoints.GetDataRate(currentStep, ref transDataRate);
						else
							ptCount = (int)(transDataRate * ProcPoints.GetDMAConditioningTime(currentStep));
					}
					else
					{
						int repCount;
						AresTestID tId = AresTartTest.GetAresTestID(currentStep.ProcedureType, currentStep.RampType);

						ptCount = ProcPoints.GetStepPoints(currentStep, out repCount);
					}

					// A step runs once plus its repeats, so a step with 200 points inside a block
					// repeated 4 extra times adds 5 * 200 = 1000.
					maxPts += (1 + repCounts[i]) * ptCount;
				}
			}
			catch (Exception ex)
			{
				// After an exception the points counted so far are still checked against the limit
				// below.
				MainAppNotify.NotifyDialog(
					NotificationLevel.Unrecoverable,
					(ushort)RheologyErrorCodes.ProcedureValidationError,
					ex.Message,
					null,
					false,
					false,
					null);
			}


			// Exceeding one million points only warns; OK still lets the procedure through.
			if (maxPts > 1000000)
			{
				DialogResult dr = TAMessageBox.Show(
					MainApp.App.MainForm,
					Resources.CheckDMAPoints_Title,
					Resources.CheckDMAPoints_Text,
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning);

				return (dr == DialogResult.OK);
			}

			return true;

		}
		/// <summary>
		/// Check procedure to insure valid repeat blocks.
		/// </summary>
		/// <param name="procedure"></param>
		/// <param name="repeatFailText"></param>
		/// <returns></returns>
		private static bool checkRepeatSteps(Procedure procedure, out string repeatFailText)
		{
			repeatFailText = string.Empty;

			bool Active = false;
			// -1 matches no step index, so no repeat block is open at the start.
			int repeatCount = -1; //attribute terminator for repeat ramps

			// Somewhat counterintuitive but we scan from last to first to capture the activity of the
			// enclosing (outer) repeat block first and deactivate it later..
			for (int i = procedure.StepCount - 1; i >= 0; i--)
			{
				Procedure step = (Procedure)procedure.GetStep(i);
				ScalarBucket stepBucket = step.ScalarPool.MainBucket;

				if (step.ProcedureType == ProcedureType.Conditioning &&
					step.RampType == (int)ProfileType.RangeRepeat)
				{
					//Do we have nested repeat ramps, if yes throw error
					if (Active)
					{
						repeatFailText = Resources.CheckRepeatSteps_NestingError;
						// The first failure stops the scan, and its text is the one reported.
						break;
					}

					if (stepBucket.Contains(RheologyScalarIds.ProcedureRangeRepeatIndex))
					{
						Active = true;
						repeatCount = stepBucket[RheologyScalarIds.ProcedureRangeRepeatIndex].GetInt();

						// The stored index is one less than the step the block starts at, so a
						// stored 1 means the block starts at step 2.
						repeatCount++; // Note that at the UI level, the repeat "1" is used for nonsense, while the actual repeat count is 2.

						// repeat attribute should be < than the index of this repeat ramp
						// and should be greater than 0d (which would put the repeat ramp
						// at a position that would include all ramps running again and
						// again.
						// the step before because it inserts the repeat steps between the ramps.
						// Last step cannot be repeat block
						if ((repeatCount <= i && repeatCount >= 0 && i != repeatCount) == false)
						{
							repeatFailText = Resources.CheckRepeatSteps_MustPrecede;
							break;
						}
					}
				}
				else
				{
					// Reaching the block's first step, moving backwards, closes the block so that
					// an earlier separate repeat step is not taken as nested.
					if (i == repeatCount)
					{
						repeatCount = -1;
						Active = false;
					}
				}
			}

			// Return true if there is no fail test string.
			return (repeatFailText == string.Empty);
		}
	}
}
