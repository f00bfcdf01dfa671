/*
 * Decides whether the results of the last test can be transferred, and starts that transfer
 * through the instrument's results factory. It also hands bulk transfers to DualStreamResultsFile.
 * A static IsTransferringData flag is shared by every instrument: TransferData sets it, and while
 * it is set CanTransfer always reports false.
 */
using System.Threading.Channels;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;

namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
    public class LastTestHandler
    {
        /// <summary>
        /// Set to true by TransferData and never cleared in this class; while it is true,
        /// CanTransfer leaves all its flags false.
        /// </summary>
        public static bool IsTransferringData { get; set; }


        public static bool CanTransfer(ITartInstrument tartInstr)
        {
            bool supressData = false;
            bool unprocessed = false;
            bool hasPoints = false;

            // Each flag stays false unless no transfer is running and both the results factory and
            // its online results file exist, so a missing factory or file gives false.
            if (!IsTransferringData)
                if (tartInstr.ResultsFactory != null && tartInstr.ResultsFactory.ResultsFileOnline != null)
                {
                    hasPoints = tartInstr.ResultsFactory.PointCount > 0;
                    supressData = tartInstr.ResultsFactory.ResultsFileOnline.SupressData;
                    unprocessed = tartInstr.ResultsFactory.ResultsFileOnline.UnprocessedData;
                }

            // The non-short-circuit | and & give the same result as || and &&. For example, an
            // online, idle instrument with unprocessed data but zero points returns false, because
            // hasPoints gates the whole expression.
            return (tartInstr.IsOnline && !tartInstr.IsRunning && (supressData | unprocessed)) & hasPoints;
        }

        public static bool TransferData(ITartInstrument tartInstr)
        {
            if (tartInstr.ResultsFactory != null)
            {
                // The flag is set before TransferResults runs, so a CanTransfer call made during
                // the transfer already returns false.
                IsTransferringData = true;

                return tartInstr.ResultsFactory.TransferResults(tartInstr.ResultsFactory.ResultsFileOnline);
            }

            return false;
        }

        public static bool BulkTransfer(ITartInstrument tartInstr)
        {
            bool rv = DualStreamResultsFile.OnBulkTransfer(tartInstr);
            return rv;
        }

        public static bool TransformPlaceHolder()
        {
            return false;
        }
    }
}
