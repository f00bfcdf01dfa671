/*
 * Feeds decoded LS1 data records into the cyclic processing inherited from ApexDataProcessor, one
 * call per record. At the end of the run it records the final cycle count and signals that the
 * data router is complete.
 */
using System;
using System.Diagnostics;
using CalroVex.Common.Variables;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class CyclicDataProcessor : ApexDataProcessor, IApexDataProcessor
    {
        /// <summary>
        /// Forwards every dependency to the base constructor and does no work of its own. The last
        /// argument is a callback that passes a CSV path to Process.Start.
        /// </summary>
        public CyclicDataProcessor(ApexTestSetup apexTestSetup, IVariablesManager variablesManager, Action<CommonComponents.ResultsHandler.IResultsFile> onResultsInitialized, INotifyable2 logger, Func<(string SerialNumber, string Version, string PreviousVersion)> getInstrumentInfo, CreateGraphDataProvider createGraphDataProvider, IDocViewApp docViewApp, Func<ApexTestSetup, double, IDataReducer> reducerFactory, Action<CommonComponents.ResultsHandler.IResultsFile> saveResults, bool loadedFromFile = false) : base(apexTestSetup, variablesManager, onResultsInitialized, logger, getInstrumentInfo, createGraphDataProvider, reducerFactory, docViewApp, saveResults, null, loadedFromFile, 1000000L, csvPath => { Process.Start(csvPath); })
        {
        }

        /// <summary>
        /// Called once for each decoded record. currentDataLength is the log file length measured
        /// when the current read pass began.
        /// </summary>
        public void ProcessData(Ls1Data data, long currentDataLength)
        {
            ProcessCyclicTimeData(data, currentDataLength);
        }

        public void Finish()
        {
            // The cycle count is read only when the base holds a cycle source. The router
            // completion signal is sent in every case, after any count update.
            if (_cyclicDataSource != null)
            {
                UpdateTotalCycleCount(_cyclicDataSource.TotalCycleCount);
            }
            SignalDataRouterComplete();
        }
    }
}
