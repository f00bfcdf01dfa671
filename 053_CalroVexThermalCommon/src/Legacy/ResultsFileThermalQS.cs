using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.ThermalCommon.Legacy
{
    /// <summary>
    /// Results file of a legacy .QSA/.SDT data file, filled by ResultsFileLoaderThermalQS.
    /// </summary>
    public class ResultsFileThermalQS : ResultsFile
    {
        /// <summary>
        /// True while the loader follows a file that the instrument is still writing.
        /// </summary>
        public bool FileWatching { get; set; }

        /// <summary>
        /// Watches the disk for changes to the file.
        /// </summary>
        public FileSystemWatcher QSFileWatcher { get; set; }

        /// <summary>
        /// The header of the file the results were read from.
        /// </summary>
        public QSDataFileInfo DataFileInfo { get; private set; }

        public override InstrumentRange InstrumentRange
        {
            get { return InstrumentRange.Thermal; }
        }

        public override bool IsThermalResultsFile
        {
            get { return true; }
        }

        public override Sample GetDefaultSample()
        {
            return new SampleThermal();
        }

        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            return new ResultsMatrixCalculatorQSA(matrix);
        }

        public void AssignDataFileInfo(QSDataFileInfo fileInfo)
        {
            DataFileInfo = fileInfo;
        }

        /// <summary>
        /// The header parameters of the file, by name.
        /// </summary>
        public List<ParameterInformation> GetAllParameters()
        {
            var parameters = new List<ParameterInformation>();
            if (DataFileInfo != null)
            {
                foreach (var parameter in DataFileInfo.Parameters)
                {
                    parameters.Add(ParameterInformation.CreateString(parameter.Value, name: parameter.Key));
                }
            }
            return parameters;
        }
    }
}
