/*
 * Pre-run checks on a DMA procedure, each returning false when the run should not go ahead. One
 * asks the user to confirm Air or Helium bearing gas when the maximum temperature is above 400.
 * One validates repeat blocks by walking the steps from last to first. One estimates total data
 * points, counting each step once plus its repeat count, and asks for confirmation above one
 * million.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Utils;
using System.Windows.Forms;
using System;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    internal class DMATestChecker
    {
        internal static bool FinalProcCheckDmaBearingGas( IDMAControl dmaCntrl, double maxTemp) 
        {
            // Any other gas, or a maximum of 400 or less, passes without a prompt.
            if ( (dmaCntrl.BearingGas == (int)DmaBearingGas.Air || dmaCntrl.BearingGas == (int)DmaBearingGas.Helium) &&  maxTemp > 400.0) 
            {
                // The final lambda resolves the ModalDialogSentinel default-result provider for
                // this prompt. Only a Yes answer passes.
                DialogResult dialogResult = TAMessageBox.Show ( MainApp.App.MainForm, Resources.ProcedureCheckTitle, Resources.DMANitrogenRecommended, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ModalDialogSentinel.Common.IRheology_ARES_InstrumentAresG2_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAresG2_DmaTestChecker_PromptDMANitrogenRecommended( ));

                return dialogResult == DialogResult.Yes;
            }

            return true;
        }


        internal static bool CheckRepeatSteps(IProcedure p) 
        {
            // The helper returns the text of the first problem found, which becomes the message
            // body.
            if ( ( !checkRepeatSteps(p, out string repeatFailText))) 
            {
                TAMessageBox.Show (MainApp.App.MainForm, Resources.CheckRepeatSteps_InvalidRepeat, repeatFailText,
                MessageBoxIcon.Hand);

                return false;
            }

            return true;
        }

        private static bool checkRepeatSteps ( IProcedure p, out string repeatFailText) 
        {
            repeatFailText = string.Empty;

            // repeatStart is true while inside a block that has been opened but whose target step
            // the backward walk has not yet reached. repeatIndex is that target step.
            bool repeatStart = false;
            int repeatIndex = -1;

            for ( int stepIndex = p.StepCount - 1; stepIndex >= 0; stepIndex--) 
            {
                IProcedure step = p.GetStep ( stepIndex);
                ScalarBucket sb = step.ScalarPool.MainBucket;
                ConditioningCntrlType ccType = (ConditioningCntrlType)step.RampType;

                if ( step.ProcedureType == ProcedureType.Conditioning &&
                     ( ccType == ConditioningCntrlType.RepeatStart ||
                       ccType == ConditioningCntrlType.RepeatStartStep))
                {
                    // A second repeat step met before the first one's target lies inside its
                    // range, so it is rejected as nesting. This includes a repeat step sitting
                    // exactly on the target.
                    if (repeatStart) 
                    {
                        repeatFailText = Resources.CheckRepeatSteps_NestingError;
                        break;
                    }

                    // A repeat step without the index scalar opens no block and gets no further
                    // checks.
                    if ( sb.Contains ( RheologyScalarIds.ProcedureRangeRepeatIndex)) 
                    {
                        repeatStart = true;
                        repeatIndex = sb [ RheologyScalarIds.ProcedureRangeRepeatIndex].GetInt ( );

                        // RepeatStart moves the stored index one step later, while RepeatStartStep
                        // uses it as stored. A repeat at step 5 storing 1 therefore targets step 2
                        // or step 1.
                        if(ccType == ConditioningCntrlType.RepeatStart)
                        {
                            repeatIndex++;
                        }

                        // The target must lie strictly before the repeat step, so a target of 5 or
                        // -1 fails for step 5.
                        if ( repeatIndex >= stepIndex || repeatIndex < 0) 
                        {
                            repeatFailText = Resources.CheckRepeatSteps_MustPrecede;
                            break;
                        }
                    }
                }
                else if ( stepIndex == repeatIndex) 
                {
                    repeatIndex = -1;
                    repeatStart = false;
                }
            }
            return repeatFailText == string.Empty;
        }


        internal static bool CheckDMAPointCount(IProcedure proc) 
        {
            int totalPoints = 0;
            int stepPoints;
            double dataRate = 0.0;
            int repeatCount = 0;
            int repeatStart = 0;
            // Holds the number of extra passes for each step. Steps outside any block stay 0.
            int[ ] beginnings = new int [ proc.StepCount ];
            for ( int i = 0; i < proc.StepCount; i++) 
            {
                IProcedure step = proc.GetStep ( i);
                if ( step.ProcedureType == ProcedureType.Conditioning && step.RampType == (int)ConditioningCntrlType.RepeatStart) 
                {
                    ProcPoints.GetRepeatCount (step, i, ref repeatCount, ref repeatStart);
                    // Marks the steps from the block start up to, but not including, the repeat
                    // step. An overlapping later block overwrites the counts.
                    for ( int j = repeatStart; j < i; j++)
                        beginnings[j] = repeatCount;
                }
            }

            try 
            {
                for ( int s = 0; s < proc.StepCount; s++) 
                {
                    stepPoints = 0;
                    IProcedure step = proc.GetStep ( s);
                    if ( step.ProcedureType == ProcedureType.Conditioning) 
                    {
                        ConditioningCntrlType type = (ConditioningCntrlType)step.RampType;
                        // NoOp steps set the data rate for the conditioning steps that follow.
                        // Before the first NoOp the rate is 0, so those steps add no points.
                        if ( type == ConditioningCntrlType.NoOp) 
                            ProcPoints.GetDataRate ( step, ref dataRate);
                        else
                            stepPoints = (int)( dataRate * ProcPoints.GetDMAConditioningTime ( step));
                    }
                    else 
                    {
                        AresTestID id = AresTartTest.GetAresTestID ( step.ProcedureType, step.RampType);
                        stepPoints = ProcPoints.GetStepPoints ( step, out int NotUsed);
                    }

                    // A 100-point step in a block repeated 3 times adds (1 + 3) * 100 = 400.
                    totalPoints += ( 1 + beginnings [ s]) * stepPoints;
                }
            }
            catch (Exception ex)
            {
                // A failure is reported and ends the loop. The points counted so far are still
                // checked below.
                MainAppNotify.NotifyDialog ( Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)AppException.AppCommon_InstrumentCommon, ex.Message );
            }

            if (totalPoints > 1000000)
            {
                DialogResult dialogResult = TAMessageBox.Show(MainApp.App.MainForm, Resources.CheckDMAPoints_Title, Resources.CheckDMAPoints_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ModalDialogSentinel.Common.IRheology_ARES_InstrumentAresG2_ModalDialogDefaultResultProvider>().InstrumentAresG2_DmaTestChecker_PromptCheckDMAPoints());

                return dialogResult == DialogResult.OK;
            }

            return true;
        }
    }
}
