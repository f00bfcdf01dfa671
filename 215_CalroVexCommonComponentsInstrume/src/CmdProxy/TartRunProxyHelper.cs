/*
 * Wraps the remote command ops used to set interpreter registers and download a code image.
 * SetDblReg and SetIntReg send the register id and the value as a two-element UVar array with
 * SetPxDblReg or SetPxIntReg; the PyDriveDef overloads cast the enum to int. sendCodeImage issues
 * two TxTable commands with the fixed zap arrays, then puts the op codes and waits on
 * DAT_TECH_DATA_1.
 */
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.ISLRecords;

using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    class TartRunProxyHelper
    {
        private ISuperTartDB tart;
        
        internal TartRunProxyHelper(ISuperTartDB tart)
        {
            this.tart = tart;
        }

        internal bool SetDblReg(int regId, double dValue)
        {
            UVar[] regVarList = new UVar[2];
            regVarList[0] = new UVar(regId);
            regVarList[1] = new UVar(dValue);
            return tart.SetCmdOpRemote(OpId.SetPxDblReg, regVarList);           

        }
        internal bool SetDblReg(PyDriveDef regDef, double dValue)
        {
            return SetDblReg((int)regDef, dValue);
        }

        internal bool SetIntReg(int regId, int iValue)
        {
            UVar[] regVarList = new UVar[2];
            regVarList[0] = new UVar(regId);
            regVarList[1] = new UVar(iValue);
            return tart.SetCmdOpRemote(OpId.SetPxIntReg, regVarList);
        }
        internal bool SetIntReg(PyDriveDef regDef, int iValue)
        {
            Trace.WriteLine("SetIntReg( " + regDef.ToString() + " ) = " + iValue.ToString());
            return SetIntReg((int)regDef, iValue);
        }
        internal bool sendCodeImage(BinOpList ops)
        {
            // The two TxTable results are not checked; only PutOpCodes and WaitTxTime decide the
            // return value.
            tart.SetCmdOpRemote(OpId.TxTable, zapOpVars);
            tart.SetCmdOpRemote(OpId.TxTable, zapRegVars);
            if (tart.PutOpCodes(ops))
                return tart.WaitTxTime(TocDef.DAT_TECH_DATA_1, 16000);
            else
            {
                Trace.WriteLine("sendCodeImage() FAIL ");
                return false;
            }
        }
        /// <summary>
        /// Each array is a four-value TxTable payload, labelled field by field, sent unchanged with
        /// every download.
        /// </summary>
        readonly UVar[] zapOpVars = 
        {
                new UVar(1),   //start
			    new UVar(1201),    //DatTechData1
			    new UVar(0),  //index of 1st to clear
			    new UVar(20000)  //# bytes to be cleared
			};
        readonly UVar[] zapRegVars =
        {
			    new UVar(1),    //start
			    new UVar(1202),   //register
			    new UVar(0),   //index of 1st to clear
			    new UVar(4000)   //byte count	
			};

    }
}
