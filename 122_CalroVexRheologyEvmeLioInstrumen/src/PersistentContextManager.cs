/*
 * Maps an instrument and an experiment to a data log file under the user's application-data folder
 * and wraps that file in a DataLoggingExperimentContext. The folder path is APEX\ExperimentData,
 * then the instrument id, then the experiment id, and any missing directory is created. An
 * existing .tdf file in that folder is reused; otherwise an empty one named after the experiment
 * id is created. Each FindContext call returns a new context, passing along the collaborators that
 * the manager holds.
 */
using System;
using System.Linq;
using System.IO;
using System.Globalization;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class PersistentContextManager : IExperimentContextManager
    {
        /// <summary>
        /// A relative, backslash-separated path that is combined with the user-scope
        /// application-data path.
        /// </summary>
        public const string DataDirectory = "APEX\\ExperimentData";
        
        private readonly Action<IResultsFile> _onResultsCreated;
        private readonly Func<(string ModelName, string SerialNumber, string IPAddress)> _getInstrumentInfo;
        private readonly INotifyable2 _logger;
        private readonly IDocViewApp _docViewApp;
        private readonly Func<ApexTestSetup, double, IDataReducer> _reducerFactory;
        private readonly Action<IResultsFile> _saveFile;
        private readonly CreateGraphDataProvider _createGraphDataProvider;
        private readonly IPreferences _preferences;
        private readonly IVariablesManager _variablesManager;

        /// <param name="stubGraphDataProvider">Optional. The function used to create a IGraphDataProvider - allows stubbing out the layout-dependant graph creation for unit testing. If not provided, defaults to Ls1GraphDataProvider.Create.</param>
        public PersistentContextManager(IVariablesManager variablesManager, Action<IResultsFile> onResultsCreated, IPreferences preferences, INotifyable2 logger, Func<(string ModelName, string SerialNumber, string IPAddress)> getInstrumentInfo, IDocViewApp docViewApp, Func<ApexTestSetup, double, IDataReducer> reducerFactory, Action<IResultsFile> saveFile, CreateGraphDataProvider stubGraphDataProvider = null)
        {
            _variablesManager = variablesManager ?? throw new ArgumentNullException(nameof(variablesManager));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _docViewApp = docViewApp ?? throw new ArgumentNullException(nameof(docViewApp));
            _reducerFactory = reducerFactory ?? throw new ArgumentNullException(nameof(reducerFactory));
            _saveFile = saveFile ?? throw new ArgumentNullException(nameof(saveFile));
            _createGraphDataProvider = stubGraphDataProvider ?? new CreateGraphDataProvider(Ls1GraphDataProvider.Create);
            _onResultsCreated = onResultsCreated;
            _getInstrumentInfo = getInstrumentInfo;
        }

        /// <summary>
        /// Nothing is cached, so repeated calls for the same ids build separate contexts over the
        /// same file.
        /// </summary>
        public IExperimentContext FindContext(long instrumentId, Guid experimentId)
        {
            var dataFile = EnsureFileStructureCreated(instrumentId, experimentId);
            return new DataLoggingExperimentContext(instrumentId, experimentId, _variablesManager,
                dataFile, _onResultsCreated, _logger, _getInstrumentInfo, _createGraphDataProvider, _docViewApp, _reducerFactory, _saveFile);
        }

        private FileInfo EnsureFileStructureCreated(long instrumentId, Guid experimentId)
        {
            var appDataDir = new DirectoryInfo(_preferences.GetApplicationDataPath(ApplicationDataScope.User, PersistentContextManager.DataDirectory));
            if (!appDataDir.Exists)
            {
                appDataDir.Create();
            }
            // Formatted with the invariant culture, so the folder name does not depend on the
            // user's locale.
            var instrumentIdString = instrumentId.ToString(CultureInfo.InvariantCulture);
            // Names are matched exactly against existing subdirectories, and a directory is
            // created only when none matches.
            var serialNumber = appDataDir.EnumerateDirectories().FirstOrDefault(di => di.Name == instrumentIdString);
            if (serialNumber == null)
            {
                serialNumber = appDataDir.CreateSubdirectory(instrumentIdString);
            }

            var experimentIdString = experimentId.ToString();
            var experimentDir = serialNumber.EnumerateDirectories().FirstOrDefault(di => di.Name == experimentIdString);
            if (experimentDir == null)
            {
                experimentDir = serialNumber.CreateSubdirectory(experimentIdString);
            }

            // If the folder holds any file, the first one with a lowercase ".tdf" extension is
            // returned. First throws InvalidOperationException when files exist but none of them
            // matches.
            var possibleExistingFiles = experimentDir.EnumerateFiles().ToList();
            if (possibleExistingFiles.Count > 0)
            {
                return possibleExistingFiles.First(f => f.Extension == ".tdf");
            }

            var fileName = experimentId.ToString() + ".tdf";
            var dataFile = new FileInfo(Path.Combine(experimentDir.FullName, fileName));
            // Create returns an open stream, which is disposed at once so the new empty file is
            // closed before the context uses it.
            using (dataFile.Create()){}
            return dataFile;
        }
    }
}
