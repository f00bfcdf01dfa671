/*
 * Contract for writing LS1 data into a results matrix: ReduceData is called per data block with
 * channel and mover lookup maps, and FinishReducingData lets a reducer write out whatever it still
 * holds.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction
{
    public interface IDataReducer
    {
        void ReduceData(IResultsMatrix matrix, Ls1Data data, Dictionary<string, int> channelNameToVariableIndex, Dictionary<string, Guid> moverNameToVariableId);
        void FinishReducingData(IResultsMatrix matrix);
    }
}
