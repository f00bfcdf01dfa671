/*
 * Numeric ids for transmit, receive and change triggers. The code passes RxTrig and ChngTrig
 * values as ints to SetRxTrig, SetUpdTrig and the Register calls. The three enums reuse numbers,
 * such as 10 for TartValue, so an id alone does not show which set it came from.
 */
namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartTrigEnum
    {
        public enum TxTrig
        {
            Dummy1 = 1,
            Dummy2 = 2,
            TartValue = 10,
            TartReg = 11,
            TartDict = 17,
        }

        public enum RxTrig
        {
            Dummy1 = 1,
            Dummy2 = 2,
            InstrNewPage = 3,
            ZoneQty = 4,
            TraceTbl = 5,
            Trace = 9,
            TartValue = 10,
            TartReg = 11,
            Code = 12,
            JamTest = 14,
            StepTerm = 15,
            Scalars = 16,
            TartDict = 17,
        }

        public enum ChngTrig
        {
            InstrNewPage = 3,
            ZoneQty = 4,
            TraceTbl = 5,
            Trace = 9,
            TartValue = 10,
            TartReg = 11,
            Code = 12,
            ClientScan = 13,
            JamTest = 14,
            StepTerm = 15,
            Scalars = 16,
            TartDBDict = 17,
            TartDBReg = 18,
            ActionCmd = 19,
            ActionConfig = 20,
        }
    }
}
