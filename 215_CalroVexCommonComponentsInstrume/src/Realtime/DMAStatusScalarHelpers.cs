using System;
using CalroVex.AresLink.TartDBWrapper;
using System.Windows.Forms;
using CalroVex.AresLink;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Utils;

using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    internal class DMAStatusScalarHelpers
    {
        // n.b. this is a lazy, general fix
        // for Task #24145... This could be 
        // stored in in a Tart Vector Mode log if desired
        internal static String buildMotorConditioningString(ITartInstrument dma, int msgId, double cmdValue, string msgStr)
        {
            Guid varId = Guid.Empty;
            double scaleVal = 1.0;

            Variable var;
            // The motor commands and command values can be trusted since we match the case statement
            // where the NotificationType is compared to ScriptStatusVec:1342
            switch (msgId)
            {
                case 305:
                    // axial Force command
                    varId = TartVariableConstants.ProcedureAxialForce;

                    // Force comes in gram-force and 0.00980665 converts it to N.
                    scaleVal = 0.00980665;
                    break;
                case 307:
                    // axial stress command
                    varId = TartVariableConstants.ProcedureAxialStress;
                    double linearStressConst = ((SuperValue)dma.MotorControl.Bucket[RheologyScalarIds.LinearStressConstant]).GetDouble();

                    // Stress is the stress constant times the force in N.
                    scaleVal = linearStressConst * 0.00980665;
                    break;
                case 306:
                    // linear displacement
                    varId = RheologyVariableConstants.ProcedureLinearDisplacement;
                    // The factor 0.001 scales displacement to mm.
                    scaleVal = 0.001;
                    break;
                case 308:
                    // linear strain
                    varId = TartVariableConstants.ProcedureTransientStrainIncr;
                    double linearStrainConst = ((SuperValue)dma.MotorControl.Bucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();

                    scaleVal = linearStrainConst * 0.001;
                    break;
            }
            var = VariablesManager.Instance.FindVariable(varId);
            if (var != null)
            {
                IVariablePreferences varPref = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

                // N.B.  "motorCmd" values are always negative
                double sysValue = -cmdValue * scaleVal;

                double dVal = var.ConvertToDisplay(sysValue, varPref, null);
                String txt = var.Format(sysValue, varPref, null, true, 0, false);
                String unit = var.GetCurrentUnits(varPref, null);

                return String.Format(msgStr, txt, unit);
            }
            else
            {
                return msgStr;
            }
        }
    }
}
