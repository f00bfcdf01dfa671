/*
 * Wraps ISuperTartDB command ops. The register setters send a remote command with a register id
 * and a double or int value, and the PyDriveDef overloads cast the enum to that id. sendCodeImage
 * describes the op and register instruction fifos and then loads an op code list.
 */
using CalroVex.ISLCode;
using CalroVex.ISLCode.BinOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    internal class TartRunProxyHelper
    {
        private ISuperTartDB tart;

        internal TartRunProxyHelper(ISuperTartDB tart)
        {
            this.tart = tart;
        }

        internal bool SetDblReg(int regId, double dValue)
        {
            var bReturn = tart.SetCmdOpRemote(BaseOpConstants.OpId_zap_reg_set_double, new UVar(regId), new UVar(dValue));

            return bReturn;
        }
        internal bool SetDblReg(PyDriveDef regDef, double dValue)
        {
            return SetDblReg((int)regDef, dValue);
        }

 
        internal bool SetIntReg(int regId, int iValue)
        {
            var bReturn = tart.SetCmdOpRemote(BaseOpConstants.OpId_zap_reg_set_int, new UVar(regId), new UVar(iValue));

            return bReturn;
        }

        internal bool SetIntReg(PyDriveDef regDef, int iValue)
        {
            System.Diagnostics.Trace.WriteLine("SetIntReg( " + regDef.ToString() + " ) = " + iValue.ToString());
            return SetIntReg((int)regDef, iValue);
        }


        /// <summary>
        /// Argument set for OpId_zo_set_var. sendCodeImage sends it before the op codes so the fifo
        /// layout is in place first.
        /// </summary>
        readonly UVar[] zapOpVars = new UVar[4]
        {
            new UVar(1),
            new UVar(1201), // zap_op_var
            new UVar(0), // start of op instr fifo
            new UVar(20000), // op instr fifo max

        };

        readonly UVar[] zapRegVars = new UVar[4]
        {
            new UVar(1), 
            new UVar(1202), // zap_reg_var
            new UVar(0), // start of reg instr fifo
            new UVar(4000), // reg instr fifo max

        };


        internal bool sendCodeImage(BinOpList ops)
        {
            tart.SetCmdOpRemote(BaseOpConstants.OpId_zo_set_var, zapOpVars);

            tart.SetCmdOpRemote(BaseOpConstants.OpId_zo_set_var, zapRegVars);

            var bReturn = tart.PutOpCodes(ops);

            // The wait runs only after a successful PutOpCodes and allows 16000 for the
            // Toc_zap_op_var transfer. The results of the two set-var commands are not checked.
            if (bReturn)
                return tart.WaitTxTime(TocDef.Toc_zap_op_var, 16000);
            else
            {
                System.Diagnostics.Trace.WriteLine("sendCodeImage() FAIL ");
                return false;
            }
        }
    }
}
