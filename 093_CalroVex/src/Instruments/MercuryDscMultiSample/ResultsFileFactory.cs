/*
 * Supplies results-file objects for the multi-sample DSC. ResultsFileFactoryMulti maps a numeric
 * object type id to a new results file, and it loads from disk only files recognised as text.
 * ResultsFileFactory exposes the same two operations by forwarding to its own private
 * ResultsFileFactoryMulti. ResultsFileLoaderFactory returns a new ResultsFileFactoryMulti on each
 * call to serve as a loader.
 */
using System;

using CalroVex;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercuryDSCMultiSample;
using CalroVex.ThermalCommon;
using CalroVex.TextImport;
using CalroVex.Utils;
using CalroVex.Mercury.DSCMultiSampleUI;

namespace CalroVex.Instruments.MercuryDscMultiSample {
    public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader {
        /// <summary>
        /// Created once in the constructor, this receives every create and load call made on the
        /// wrapper.
        /// </summary>
        private readonly ResultsFileFactoryMulti _internalFactory;

        public ResultsFileFactory() {
            _internalFactory = new ResultsFileFactoryMulti();
        }

        #region IResultsFileFactory Members

        /// <summary>
        /// Both out values come unchanged from the inner factory.
        /// </summary>
        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType) {
            return _internalFactory.CreateResultsFile(objectTypeId, out requiresInstrumentForResultsLoad, out instrumentType);
        }

        public IResultsFile LoadResultsFile(string filename, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log) {
            return _internalFactory.LoadResultsFile(filename, log);
        }

        public event EventHandler<ProgressChangeEventArgs>
        LoadProgressChanged;
        /// <summary>
        /// Relays a progress change to this object's LoadProgressChanged subscribers, if any,
        /// keeping the original sender.
        /// </summary>
        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e) {
            if (LoadProgressChanged != null)
                LoadProgressChanged(sender, e);
        }
        #endregion
    }

    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory {
        #region IResultsFileLoaderFactory Members

        public IResultsFileLoader CreateResultsFileLoader() {
            return new ResultsFileFactoryMulti();
        }

        #endregion
    }

    public class ResultsFileFactoryMulti : IResultsFileFactory, IResultsFileLoader
    {
        #region IResultsFileFactory Members
        virtual public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType) {
            IResultsFile res = null;
            // Both out values are set before any id is checked. Even an unknown id reports that an
            // instrument is required and gives the multi-sample type, while the returned file is
            // null.
            requiresInstrumentForResultsLoad = true;
            instrumentType = InstrumentType.TRIOSMercuryDSCMultiSample;
            if (objectTypeId == 13810)
                res = new ResultsFileMercuryDscMultiSample();
            if (objectTypeId == 13620)
                res = new ResultsFileMercuryDscMultiSampleCalAnalysis();
            // This id returns at once with a data-import file built with the same id. Any id other
            // than these three leaves res null.
            if (objectTypeId == 13571)
                return new ResultsFileDataImportThermal(InstrumentType.DataImportThermal, 13571);
            return res;
        }

        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log) {
            // A file that ResultsFileLoaderText does not recognise as text yields null.
            if (ResultsFileLoaderText.IsTextFile(filename))
                return ResultsFileLoaderText.LoadFile(filename, log);
            return null;
        }

        public event EventHandler<ProgressChangeEventArgs>
        LoadProgressChanged;
        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e) {
            // Copying the delegate to a local stops a subscriber removed between the null check
            // and the call from causing a null invocation.
            var handler = LoadProgressChanged;
            if (handler != null)
                handler(sender, e);
        }
        #endregion
    }
}
