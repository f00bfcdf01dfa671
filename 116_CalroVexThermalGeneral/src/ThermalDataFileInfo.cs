/*
 * Declares the receiving states of a data file and two read-only interfaces over a data file's
 * results, instrument, sample and calibration details. The peeker adds field lookup by parent and
 * field name, the thermal sample and the underlying file info.
 */
using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.AliasService;
using CalroVex.Common.QuadaRio;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;

namespace CalroVex.ThermalGeneral
{
  internal enum ReceivingState { idle, receiving, pause, rejected, closed }

  public interface INGDataFileInfoBase
  {
    IResultsFile Results { get; }

    string CellSerialNumber { get; }
    string CoolerType { get; }
    string GasType { get; }
    string InstrumentSerialNumber { get; }
    string PanType { get; }
    bool IsValid { get; }
    string ProcId { get; }
    string MyHeatFlow { get; }

    Analysis.TempCalType HeatFlowType { get; }

    Guid TZeroId { get; }
    string TZeroIdStr { get; }

    string SampleName { get; }
    string SampleTemplate { get; }
    double SampleMass { get; }


    void Dump();
  }

  public interface INGDataFileInfoPeeker : INGDataFileInfoBase
  {
    /// <summary>
    /// Lookups take a parent and a field name and return the raw value, its text, or its units.
    /// </summary>
    object GetField(string parentName, string fieldName);
    string GetFieldString(string parentName, string fieldName);
    string GetFieldUnits(string parentName, string fieldName);
    CalroVex.ThermalCommon.SampleThermal Sample { get; }
    /// <summary>
    /// TZUtils.hasCalData requires this to be non-null and closed.
    /// </summary>
    NGDataFileInfo DFI { get; }
  }
}
