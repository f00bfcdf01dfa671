/*
 * A pass-through reducer that appends each data block to the matrix unchanged through
 * ApexDataHandler.AppendDataToMatrix. It holds no state, so finishing has nothing to do. The
 * factory chooses it for hold tests and whenever reduction is switched off.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction
{
    public class UnreducedDataHandler : IDataReducer
    {
        public void ReduceData(IResultsMatrix matrix, Ls1Data data, Dictionary<string, int> channelNameToVariableIndex, Dictionary<string, Guid> moverNameToVariableId)
        {
            ApexDataHandler.AppendDataToMatrix(matrix, data, channelNameToVariableIndex, moverNameToVariableId);
        }

        public void FinishReducingData(IResultsMatrix matrix)
        {
            //nop
        }
    }
}
