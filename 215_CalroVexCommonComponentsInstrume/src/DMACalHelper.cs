using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /** Helper class with static methods to execute DMA motor methods.
     */
    public class DMACalHelper
    {
        /// @brief Get the DMA Control interface from the AresG2 instrument.
        static private IDMAControl getDmaControl(ITartInstrument tartInstr)
        {
            // Any instrument that is not an AresG2Instrument yields null, and the public helpers
            // below then dereference it, so they need an AresG2 instrument.
            var dmaControl = (tartInstr is AresG2Instrument) ?
                ((AresG2Instrument)tartInstr).DMAControl : null;
            return dmaControl;
        }

        /** Execute a DMA Control command on the instrument control. When the DMAControl
         *  has executed the command, this waits for the function output transmission.
         */
        static public bool DMAControlCmd(ITartInstrument tartInstr, DMAControlCmd cmd)
        {
            IDMAControl dmaControl = getDmaControl(tartInstr);

            bool bSuccess = dmaControl.DoCmd(cmd);
            if (bSuccess)
            {
                // Success means the command was accepted and the function output transmission
                // arrived afterwards; a failed command skips the wait.
                bSuccess = tartInstr.SuperTart.WaitTx(TocDef.iMCtlFunctionOutput09, 0, 1);
            }

            return bSuccess;
        }

        /** @brief Bypass or engage the magnetic force and temperature control inputs.
         ** @param tartInstr The instrument object, of class TartInstrument.
         ** @param bypassOn true to bypass, false to connect.
         ** @return Command success.
         */
        static public bool ByPassMagTempForcePos(ITartInstrument tartInstr, bool bypassOn)
        {
            var rdb = tartInstr.SuperTart;

            // 36 bypasses the inputs and 0 reconnects them; the switch value has to reach the
            // server before the bypass operation runs.
            int dmaDeadSw = bypassOn ? 36 : 0;
            rdb.SetObject(TocDef.iDMADeadSwitch08, dmaDeadSw);

            rdb.PushObjectToServer(TocDef.iDMADeadSwitch08);

            rdb.WaitTx(TocDef.iDMADeadSwitch08);

            rdb.SetCmdOpRemote(OpId.DMA_BYPASS);

            // Only the final wait decides the result; the earlier waits are not checked.
            return rdb.WaitTx(TocDef.iMCtlFunctionOutput09);
        }

        /**@brief Query motor mid point.
         * 
         * @param tartInstr instrument handle
         * 
         * @return mid point status
         * 
         */
        static public bool IsMidPoint(ITartInstrument tartInstr)
        {
            IDMAControl dmaControl = getDmaControl(tartInstr);

            bool bMidPoint = dmaControl.IsMotorMidPoint;

            return bMidPoint;
        }
       

        static public bool TareClampGap(ITartInstrument tartInstr, IDmaClamp clamp)
        {
            IDMAControl dmaControl = getDmaControl(tartInstr);

            // A NaN reference displacement falls back to the motor mid point; the value is in mm
            // and goes to the tare in thousandths, so 1.5 mm is sent as 1500.
            double clampMM = Double.IsNaN(clamp.ClampRefDisplacement) ? DMAMainControl.MotorMidPointPosn : clamp.ClampRefDisplacement;
            double gapRefMM = 1000.0 * clampMM;

            // Unlike TareClampGap, gapRefMM is passed as given, so the caller supplies it already
            // in the units the tare expects.
            bool bOK = dmaControl.DoTareGap((int)TareGapOptions.TAREGAP_WITH_OFFSET, gapRefMM);
            return bOK;
        }

        /**@brief Tare tension clamp gap.
         */
        static public bool TareGap(ITartInstrument tartInstr, double gapRefMM)
        {
            IDMAControl dmaControl = getDmaControl(tartInstr);

            bool bOK = dmaControl.DoTareGap((int)TareGapOptions.TAREGAP_WITH_OFFSET, gapRefMM);
            return bOK;
        }

        /** @brief trigger stress cell zero.
         */
        static public bool DoAcqZero(ITartInstrument tartInstr, uint iopts)
        {
            IDMAControl dmaControl = getDmaControl(tartInstr);
            bool bOK = dmaControl.DoAcqZero(iopts);
            return bOK;
        }
    }
}
