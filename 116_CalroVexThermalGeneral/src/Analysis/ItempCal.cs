/*
 * Declares the calibration signal types and two parallel contracts for temperature calibration
 * items, one for TGA and one for SA. Both interfaces carry the same members. These cover fetching
 * and auto-calculating analysis, merging into a full list, and melt temperatures with a read-only
 * offset. They also cover mass, ramp rate, zone and end points. Only the TGA contract also extends
 * the fast-serialization writable and legacy-readable interfaces, so only TGA items can be written
 * and read through that path.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Analysis
{
  //===============================================================================
  public enum TempCalType
  {
    /// <summary>
    /// Members get implicit values from 0 in declaration order, so inserting one shifts every later
    /// value.
    /// </summary>
    Ref,
    T1, // Sample T or old style T1
    T4, // DHF
    T4P, // DHF
    TGA,
    SA,
    HeatFlow
  }

  //================================================================
  //================================================================
  //================================================================
  public interface itempCalTGA : CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable
  {
    bool FetchAnalysis(AnalysisModel model);
    bool AutoCalc();    // triggered by Analysis framework
    void Merge(List<itempCalTGA> fullList);
    bool IsUserStandard { get; }
    bool IsCustom { get; set; }
    bool IsManualOffset { get; set; }
    bool IsValid { get; }
    void UpdateToRef();
    object Clone();

    double RampRate { get; set; }
    void InitCalc();
    bool CheckVariablesPresent();
    double TMelt { get; set; }
    double TMeltRef { get; set; }
    /// <summary>
    /// Offset has no setter here, unlike TMelt and TMeltRef, so through this contract it can only
    /// be read.
    /// </summary>
    double Offset { get; }
    double SampleMass { get; set; }
    bool UseTemp { get; set; }
    string Name { get; set; }
    bool MarkForDelete { get; set; }
    IResultsZone Zone { get; }
    IAppViewSettings ViewSettings { get; set; }
    Guid AnalysisID { get; set; }
    void LoadPreviousAnalysis(IResultsFile rf);
    double[] LeftPt { get; }
    double[] RightPt { get; }
  }

  //================================================================
  public interface itempCalSA
  {
    /// <summary>
    /// Same members as itempCalTGA, but without the serialization base interfaces.
    /// </summary>
    bool FetchAnalysis(AnalysisModel model);
    bool AutoCalc();    // triggered by Analysis framework
    void Merge(List<itempCalSA> fullList);
    bool IsUserStandard { get; }
    bool IsCustom { get; set; }
    bool IsManualOffset { get; set; }
    bool IsValid { get; }
    void UpdateToRef();
    object Clone();

    double RampRate { get; set; }
    void InitCalc();
    bool CheckVariablesPresent();
    double TMelt { get; set; }
    double TMeltRef { get; set; }
    double Offset { get; }
    double SampleMass { get; set; }
    bool UseTemp { get; set; }
    string Name { get; set; }
    bool MarkForDelete { get; set; }
    IResultsZone Zone { get; }
    IAppViewSettings ViewSettings { get; set; }
    Guid AnalysisID { get; set; }
    void LoadPreviousAnalysis(IResultsFile rf);
    double[] LeftPt { get; }
    double[] RightPt { get; }
  }
}
