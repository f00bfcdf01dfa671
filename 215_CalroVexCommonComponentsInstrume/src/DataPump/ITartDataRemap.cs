using System;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump
{
    /// <summary>
    /// Contract for mapping instrument buffers into result variables.
    /// </summary>
    public interface ITartDataRemap
    {
        // get result buffer info...
        int SubPtCnt //GUI and INSTRUMENT agree to agree...
        {
            get;
        }

        int[] ZoneBuf //GUI and INSTRUMENT agree to agree...
        {
            get;
        }

        /// <summary>
        /// iSubPt selects one sub-point of the SubPtCnt sub-points for the given buffer.
        /// </summary>
        float[] RemapData(int iSubPt, float[] dataIn);

        Guid GetVariableFromId(int id);

        bool CanRemap
        {
            get;
        }
    }
}
