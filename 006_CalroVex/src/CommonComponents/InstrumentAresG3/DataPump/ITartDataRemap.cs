/*
 * Contract for remapping float data by sub-point index, with a zone buffer, an id-to-Guid lookup
 * and a flag saying whether remapping applies.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
    public interface ITartDataRemap
    {
        int SubPtCnt { get; }

        int[] ZoneBuf { get; }

        float[] RemapData(int iSubPt, float[] dataIn);

        Guid GetVariableFromId(int id);

        bool CanRemap { get; }
    }
}
