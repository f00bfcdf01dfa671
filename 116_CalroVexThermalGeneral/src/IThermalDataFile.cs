/*
 * Describes a thermal results data file. It exposes byte positions of the analysis block, binary
 * data and method log, along with the file length and counts. It also exposes status flags such as
 * closed, rejected or receiving, header parameters, and calls to load, refresh or clear the file.
 */
using System;
using System.Collections.Generic;

using CalroVex.XmlRpc.BaseInterface;

using CalroVex.Utils;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.ThermalGeneral
{
  /// <summary>
  /// Interface for the Thermal Results Doc... not to be confused with the AppDoc itself.
  /// </summary>
  public interface IThermalDataFile
  {
    long AnalysisBlockPosition { get; }
    long BinaryDataPosition { get; }
    long DataFileLength { get; }
    string DataFileName { get; }
    string DataHeader { get; set; }
    bool HasMethodLog { get; }
    bool HasSavedAnalysis { get; }
    InstrumentType InstType { get; }
    bool IsBlankSample { get; }
    bool IsFileActive { get; }
    bool IsClosed { get; }
    bool IsRejected { get; }
    bool IsReceiving { get; }
    bool IsNGFile { get; }
    bool IsQSFile { get; }
    bool IsThermalFile { get; }
    String Language { get; }
    long MethodLogPosition { get; }
    int MethodLogRecordSize { get; }
    int NumOfColumns { get; }
    int NumOfDataPoints { get; }
    Dictionary<string, string> Parameters { get; }
    object Procedure { get; }

    /// <summary>
    /// Returns the instrument type for a file name and reports through the out flag whether the
    /// file is in Trios format.
    /// </summary>
    InstrumentType GetFileInstrumentType(string fileName, out bool isTriosFormat);
    void SetNGVariables(IThermalDataFile resultsDoc);
    void Clear();

    void RefreshDataFileInfo();

    Dictionary<string, string> LoadDataFileHeader(string fileName);
    /// <summary>
    /// headerOnly lets a caller load just the header without the data.
    /// </summary>
    void LoadDataFile(string fileName, bool headerOnly);

    string GetQSStyleHeader();
  }

}
