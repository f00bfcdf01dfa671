/*
 * Checks a procedure before it starts: it validates repeat loops, totals the data points (counting
 * steps inside a loop once per repeat), and blocks or warns according to the total, the per-step
 * data rate and a stored point-warning preference. The preference is kept in user settings under a
 * fixed key and subkey. InitPointWarningUserSetting loads it into a ProcessPointCountWarning,
 * which CheckPointCount takes by ref, may change through the dialog, and writes back.
 * CheckPointCount also keeps the last total in TotalPoints. GetPointCount repeats the same
 * totalling without any warnings.
 */
using System;
using System.Text;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;
using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using AresPointCountDialog = CalroVex.Rheology.ARES.InstrumentAresG3.AresPointCountDialog;


namespace CalroVex.CommonComponents.InstrumentAresG3
{

	using ProcessPointCountWarning = AresTestChecker.ProcessPointCountWarning;

	internal class AresTestChecker
	{
	  /// <summary>
	  /// Set only by CheckPointCount, and only when it reaches the dialog stage rather than
	  /// blocking the start.
	  /// </summary>
	  public static long TotalPoints
	  {
	     get; private set;
	  }
		
		private static readonly string userSettingKey = "AresG3Instrument";

		private static readonly string pointWarningSubKey = "PointWarning";

		/// <summary>
		/// All warnings raised by this class use this one notification id.
		/// </summary>
		private const ushort pointCountNotificationId = 29285;

		/// <summary>
		/// Passed by ref so that a choice made in the dialog reaches the caller, which then
		/// persists it.
		/// </summary>
		internal struct ProcessPointCountWarning
		{
			PointWarningOptions _pointWarning;
			bool _returnValueForProcessPointsNoWarnAndNoWarnAgain;

			internal ProcessPointCountWarning(PointWarningOptions pointWarning)
			{
				this._pointWarning = pointWarning;
				// The default true is what a suppressed warning returns, so the start goes ahead.
				this._returnValueForProcessPointsNoWarnAndNoWarnAgain = true;
			}

			internal PointWarningOptions PointWarning
			{
				get { return this._pointWarning; }
				set { this._pointWarning = value; }
			}

			internal bool ReturnValueForProcessPointsNoWarnAndNoWarnAgain
			{
				get { return this._returnValueForProcessPointsNoWarnAndNoWarnAgain; }
				set { this._returnValueForProcessPointsNoWarnAndNoWarnAgain = value; }
			}
		}
		
				
		internal static void InitPointWarningUserSetting(ref ProcessPointCountWarning ppcw)
		{
			IPreferences pref = MainApp.App.Prefs;

			// Initialize the local variable from the preference then
			ppcw.PointWarning = (PointWarningOptions)(int)pref.GetUserSetting(userSettingKey, pointWarningSubKey, 0);

			// Need to special case these "NoWarnAgains"
			if(ppcw.PointWarning == PointWarningOptions.ProcessPointsWarnMessageAndNoWarnAgain ||
				ppcw.PointWarning == PointWarningOptions.ProcessPointsNoWarnMessageAndNoWarnAgain )
			{
				// A stored "no warn again" choice is turned back into WarnAgain and saved, so it
				// only holds until the next call of this method.
				ppcw.PointWarning = PointWarningOptions.ProcessPointsWarnMessageAndWarnAgain;
				
				// put it back for next Start
				pref.SetUserSetting(userSettingKey, pointWarningSubKey, (int)ppcw.PointWarning);
			}
		}

		
		/// <summary>
		/// On failure the reason is shown to the user in a message box and false is returned.
		/// </summary>
		internal static bool CheckRepeatSteps(IProcedure p)
		{
			string repeatFailText;
			if(!checkRepeatSteps(p, out repeatFailText))
			{
				// tell the user
				TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.CheckRepeatSteps_InvalidRepeat, repeatFailText,
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, null);

				return false;
			}
			return true;
		}

		#region private
		/// <summary>
		/// Walks the steps from last to first. A repeat-ramp step opens a loop whose start index
		/// comes from its scalar bucket, and reaching that index closes the loop. Finding a second
		/// repeat step while a loop is open is a nesting error. A start index that is negative or
		/// not below the repeat step's own index is also rejected. A repeat step without the index
		/// scalar opens no loop.
		/// </summary>
		private static bool checkRepeatSteps(IProcedure p, out string repeatFailText)
		{
			// First pass:
			repeatFailText = string.Empty;

			bool inRepeat = false;
			int repeatStepIndex = -1;
			// Example: with steps 0 to 4, where step 4 repeats from index 1, the loop opens at i=4
			// and closes at i=1. If step 2 were also a repeat step, the walk would stop there with
			// the nesting error.
			for(int i = p.StepCount-1; i >= 0; i--)
			{
				IProcedure stepDoc = p.GetStep(i);
				ScalarBucket sb = stepDoc.ScalarPool.MainBucket;

				if( (stepDoc.ProcedureType == (ProcedureType)TartDBWrapperG3.IntegProcTableEnums.procType.PROCTYPE_RAMPRANGE) && 
					(stepDoc.RampType == (int)TartDBWrapperG3.IntegProcTableEnums.IntegProcTypes.INTEG_REPEAT_RAMP))
				{
					// This is the 2nd "repeat-ramp-ending" instance we've found in the first-pass.
					if (inRepeat)
					{
						repeatFailText = Properties.Resources.CheckRepeatSteps_NestingError;
						break;
					}

					// must have valid front
					if(sb.Contains(RheologyScalarIds.ProcedureRangeRepeatIndex))			
					{
						inRepeat = true;
						repeatStepIndex = (sb[RheologyScalarIds.ProcedureRangeRepeatIndex] as SuperValue).GetInt();
						if( (repeatStepIndex >= i) || (repeatStepIndex < 0) )
						{
							repeatFailText = Properties.Resources.CheckRepeatSteps_MustPrecede;
							break;
						}
					}
				}
				else
				{
					// reached the start of the loop
					if(i == repeatStepIndex)
					{
						repeatStepIndex = -1;
						inRepeat = false;
					}
				}
			}

			// The check succeeds exactly when no failure text was set.
			return (repeatFailText == string.Empty);
		}
		#endregion

		/// <summary>
		/// Returns the point count of all steps.
		/// Steps inside a repeat loop are counted once more for each repeat.
		/// </summary>
		internal static int GetPointCount(IProcedure p)
		{
			// The first pass gives each step inside a loop a multiplier equal to the repeat count.
			// The second pass adds (1 + multiplier) × points for each step. For example, a
			// 100-point step inside a loop repeated 3 times adds 400.
			long partialPoints = 0;
			int repeatCount = 0;
			int repeatStartIndex = 0;
			int[] repeatMultiplyer = new int[p.StepCount];

			for (int i = 0; i < p.StepCount; i++)
			{				
				IProcedure stepDoc = p.GetStep(i);
				
				if ((stepDoc.ProcedureType == (ProcedureType)TartDBWrapperG3.IntegProcTableEnums.procType.PROCTYPE_RAMPRANGE) &&
				   (stepDoc.RampType == (int)TartDBWrapperG3.IntegProcTableEnums.IntegProcTypes.INTEG_REPEAT_RAMP))
				{
					ProcPoints.GetRepeatCount(stepDoc, i, ref repeatCount, ref repeatStartIndex);

					// Steps from the loop start up to, but not including, the repeat step get the
					// count; a later overlapping loop overwrites earlier values.
					for (int j = repeatStartIndex; j < i; j++)
					{
						repeatMultiplyer[j] = repeatCount;
					}
				}
			}

			try
			{
				// then total everything, taking repeat loops into account
				for (int i = 0; i < p.StepCount; i++)
				{
					IProcedure stepDoc = p.GetStep(i);

					AresTestID t = AresTartTest.GetAresTestID(stepDoc.ProcedureType, stepDoc.RampType);
					int pointCount;
					int useDISC;
					pointCount = ProcPoints.GetStepPoints(stepDoc, out useDISC);

					
					// The product is computed as long so large point counts do not overflow int.
					partialPoints += (1L + repeatMultiplyer[i]) * pointCount;
				}
			}
			catch (Exception x)
			{
				// After an exception the warning is shown and the total reached so far is still
				// returned.
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, pointCountNotificationId, x.Message, null, false, false);
			}

			// The long total is capped at int.MaxValue before it is narrowed.
			return (int)Math.Min(partialPoints, (long)int.MaxValue);
		}

		internal static bool CheckPointCount(IProcedure p, TartDBWrapperG3.ITartDictionary tartDic, ref ProcessPointCountWarning ppcw)
		{
			long partialPoints = 0;
			int repeatCount = 0;
			int repeatStartIndex = 0;
			bool processMaxRampStep = false;
			bool processMaxPointStep = false;
			int maxRateStep = -1;

			// With ProcessNoPoints, every point and rate check is skipped and the start is
			// allowed.
			if (ppcw.PointWarning == PointWarningOptions.ProcessNoPoints)
				return true;
			
			//
			// Process here to set the stage.
			//
			
			double maxRate = (tartDic.GetTV(TartDBWrapperG3.TocDef.ExpMaxRate) as SuperValue).GetInt();
			
			// Preprocess here, so we don't have to go back up a step for each repeat 
			// clause
			int[] repeatMultiplyer = new int[p.StepCount]; // automatic initialization to zero
			for (int i = 0; i < p.StepCount; i++)
			{				
				IProcedure stepDoc = p.GetStep(i);
				
				if ((stepDoc.ProcedureType == (ProcedureType)TartDBWrapperG3.IntegProcTableEnums.procType.PROCTYPE_RAMPRANGE) &&
				   (stepDoc.RampType == (int)TartDBWrapperG3.IntegProcTableEnums.IntegProcTypes.INTEG_REPEAT_RAMP))
				{
					// How many times?								
					ProcPoints.GetRepeatCount(stepDoc, i, ref repeatCount, ref repeatStartIndex);

					for (int j = repeatStartIndex; j < i; j++)
					{
						repeatMultiplyer[j] = repeatCount;
					}
				}
			}

			try
			{
				for (int i = 0; i < p.StepCount; i++)
				{					
					IProcedure stepDoc = p.GetStep(i);

					AresTestID t = AresTartTest.GetAresTestID(stepDoc.ProcedureType, stepDoc.RampType);
					int pointCount;
					int useDISC;
					pointCount = ProcPoints.GetStepPoints( stepDoc, out useDISC );
					double stepTime = ProcPoints.GetStepTimeDouble(stepDoc);
					double sampleRate = ProcPoints.GetStepDataRate(stepDoc);

					partialPoints += (1L + repeatMultiplyer[i]) * pointCount;

					// A single step with more than 1,000,000 points asks for the large-step
					// warning, but does not block the start.
					if (pointCount > 1000000)
						processMaxRampStep = true;

					// The first step that has a positive duration and a data rate above maxRate
					// ends the scan; the total then stops at that step, which does not matter
					// because this case blocks the start.
					if (stepTime > 0 && sampleRate > maxRate)
					{						
						processMaxPointStep = true;
						maxRateStep = i;
						break;						
					}

				}
			}
			catch (Exception x)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, pointCountNotificationId, x.Message, null, false, false);
			}


			// Now process for functionality
			if (partialPoints > 30000000)
			{
				string displayStr = String.Format(Properties.Resources.CheckPoints_MaxNumPointsWarn, (30000000).ToString("N0"), partialPoints.ToString("N0"));
				displayStr += "\r\n";
				displayStr += Properties.Resources.CheckPoints_NoStart;
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, pointCountNotificationId, displayStr, null, false, false);
				return false;
			}
			else if (processMaxPointStep)
			{
				// The step number is shown counting from 1, so step index 2 is reported as step 3.
				string displayStr = String.Format(Properties.Resources.CheckPoints_MaxRate, maxRateStep + 1);
				displayStr += "\n\r";
				displayStr += Properties.Resources.CheckPoints_NoStart;
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, pointCountNotificationId, displayStr, null, false, false); 				
				return false;
			}
			else
			{
				StringBuilder displayStr = null;
				// processMaxPointStep is always false here because the branch before returned when
				// it was true, so only processMaxRampStep can trigger the dialog.
				bool bRetVal = ProcessPointCountDialogBoxes(processMaxRampStep, processMaxPointStep, displayStr, ref ppcw);
				
				// Need to save it back
				MainApp.App.Prefs.SetUserSetting(userSettingKey, pointWarningSubKey, (int)ppcw.PointWarning);

				// Save the total sample pounts away for use in live data warning  (amendment)
				TotalPoints = partialPoints;

				return bRetVal;
			}
		}

		/// <summary>
		/// Builds the warning text and shows the dialog only in WarnAgain mode: Cancel returns
		/// false, and the do-not-warn-again box switches the mode to NoWarnAgain. In NoWarnAgain
		/// mode the stored return value is returned without a dialog; every other case returns
		/// true.
		/// </summary>
		private static bool ProcessPointCountDialogBoxes(bool processMaxPointStep, bool processLargeSamplePoints, StringBuilder displayStr, ref ProcessPointCountWarning ppcw )
		{
			if (processMaxPointStep)
			{
				if ((ppcw.PointWarning == PointWarningOptions.ProcessPointsWarnMessageAndWarnAgain) || (ppcw.PointWarning == PointWarningOptions.ProcessPointsWarnMessageAndNoWarnAgain))
				{
					if (displayStr == null)
					{
						displayStr = new StringBuilder();
					}					
					displayStr.AppendLine(Properties.Resources.CheckPoints_Text);
				}
			}

			if (processLargeSamplePoints || processMaxPointStep)
			{
				if (ppcw.PointWarning == PointWarningOptions.ProcessPointsWarnMessageAndWarnAgain)
				{
					displayStr.AppendLine(Properties.Resources.CheckPoints_Proceed);
					AresPointCountDialog apcd = new AresPointCountDialog();
					System.Windows.Forms.DialogResult res = apcd.Show(Properties.Resources.CheckPoints_Title,displayStr.ToString());
					if (res == System.Windows.Forms.DialogResult.Cancel)
					{
						return false;
					}
					else
					{						
						if (apcd.IsDoNotWarnAgainSet)
						{
							ppcw.PointWarning = PointWarningOptions.ProcessPointsNoWarnMessageAndNoWarnAgain;
						}
					}
				}
				else if (ppcw.PointWarning == PointWarningOptions.ProcessPointsNoWarnMessageAndNoWarnAgain)
				{
					return ppcw.ReturnValueForProcessPointsNoWarnAndNoWarnAgain;
				}
			}

			// Default to return true, if nothing doing above noted
			return true;
		}
	}
	
	
}
