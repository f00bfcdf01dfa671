/*
 * Reduces incoming LS1 data through a single StridedChunkAppender, whose point interval comes from
 * a supplied function. That one appender is shared by every ReduceData call and by
 * FinishReducingData. Each call runs its matrix writes through a MatrixWriterAdapter inside a
 * transaction.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction
{
    public class StepDataReducer : IDataReducer
    {
        private readonly StridedChunkAppender _appender;

        /// <summary>
        /// The interval is reported by the appender and not cached here.
        /// </summary>
        public int PointInterval => _appender.PointInterval;

        public StepDataReducer(Func<int> getPointInterval)
        {
            _appender = new StridedChunkAppender(getPointInterval);
        }

        public void ReduceData(IResultsMatrix matrix, Ls1Data data, Dictionary<string, int> channelNameToVariableIndex, Dictionary<string, Guid> moverNameToVariableId)
        {
            using (var transaction = Transaction.On(matrix))
            {
                var writer = new MatrixWriterAdapter(matrix);
                var isReacquired = _appender.Append(writer, data, channelNameToVariableIndex, moverNameToVariableId);

                // When the appender reports reacquired data, the geometry displacement may be
                // zeroed, inside the same transaction as the append.
                if (isReacquired)
                    ApexDataHandler.SetGeometryDisplacementZeroIfAppropriate(matrix);
            }
        }

        public void FinishReducingData(IResultsMatrix matrix)
        {
            using (var transaction = Transaction.On(matrix))
            {
                var writer = new MatrixWriterAdapter(matrix);
                // The appender's final write step also runs inside a transaction.
                _appender.Finish(writer);
            }
        }
    }
}
