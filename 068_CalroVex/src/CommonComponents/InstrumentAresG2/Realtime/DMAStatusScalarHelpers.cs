/*
 * Turns a motor-conditioning message into display text. The message id picks a variable and a
 * scale factor, and the scaled, negated command value is then formatted in the user's preferred
 * units. That value and its unit text are inserted into the message template.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    using System;
    using General = CommonComponents.General;
    using ResultsHandler = CommonComponents.ResultsHandler;
    using RheologyGeneral = CommonComponents.RheologyGeneral;
    using InstrumentAres = CommonComponents.InstrumentAres;
    using InstrumentAresG2 = CommonComponents.InstrumentAresG2;
    using Variables = CommonComponents.Variables;

    internal class DMAStatusScalarHelpers
    {
        /// <summary>
        /// msgStr is used as a format string, with the formatted value as {0} and the unit text as
        /// {1}; when no variable is found it is returned unchanged.
        /// </summary>
        internal static string buildMotorConditioningString( ITartInstrument dma, int msgId, double cmdValue, string msgStr )
        {
            // Ids other than the four cases leave the variable id empty and the scale at 1.0.
            Guid motorVarName = Guid.Empty;
            double motorScale = 1.0;
            switch ( msgId )
            {
                case 305:
                    //This should be Force units (N), we'll need to find a way to indicate the units are correct
                    //if we convert shear stress to Newtons, we'll somehow say Pa. Hopefully all the code, not just the variables
                    //manager folks, will figure this out.
                    motorVarName = InstrumentAres.TartVariableConstants.ProcedureAxialForce;
                    motorScale = 0.00980665;
                    break;
                case 307:
                    motorVarName = InstrumentAres.TartVariableConstants.ProcedureAxialStress;
                    // The stress case reads the linear stress constant from the motor bucket and
                    // folds it into the scale.
                    double stressConstant = ( ( General.SuperValue ) dma.MotorControl.Bucket[ RheologyGeneral.RheologyScalarIds.LinearStressConstant ] ).GetDouble();
                    motorScale = stressConstant * 0.00980665;
                    break;
                case 306:
                    motorVarName = RheologyGeneral.RheologyVariableConstants.ProcedureLinearDisplacement;
                    motorScale = 1e-3;
                    break;
                case 308:
                    motorVarName = InstrumentAres.TartVariableConstants.ProcedureTransientStrainIncr;
                    // The strain case likewise multiplies the linear strain constant into its
                    // scale.
                    double strainConstant = ( ( General.SuperValue ) dma.MotorControl.Bucket[ RheologyGeneral.RheologyScalarIds.LinearStrainConstant ] ).GetDouble();
                    motorScale = strainConstant * 0.001;
                    break;
                default:
                    break;
            }
            Variables.Variable var = Variables.VariablesManager.Instance.FindVariable( motorVarName );
            if ( var != null )
            {
                var varApp = Utils.MainApp.App as Variables.IVariablesApp;
                Variables.IVariablePreferences varPrefs = varApp.VariablesHandler.VariablePreferences;
                // The command value is negated before scaling; for example, id 306 with a command
                // of 2000 gives -2.0, which is then formatted with the user's variable
                // preferences.
                double dblVal = -cmdValue * motorScale;
                double convertedVal = var.ConvertToDisplay( dblVal, varPrefs, null );
                string formatted = var.Format( dblVal, varPrefs, null );
                String unitStr = var.GetCurrentUnits( varPrefs, null );

                return string.Format( msgStr, formatted, unitStr );
            }
            else
                return msgStr;
        }
    }
}
