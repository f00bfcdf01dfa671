/*
 * Holds one calibration standard's melt measurements for a DSC-style thermal calibration: per-slot
 * onset temperature, enthalpy, onset slope and integration window, with the reference values kept
 * in the TempCalType.Ref slot. Measurements come either from integrating the zone's
 * temperature/heat-flow signals (AutoCalc → doCalc) or from peak-integration models already stored
 * with the file (LoadPreviousAnalysis → FetchAnalysis). Merge then averages several runs of the
 * same standard into one item, and KCell/Offset turn the averaged values into cell constants and
 * temperature offsets for the calibration table. The Name setter doubles as a lookup that loads
 * reference values from the standards dictionary, so theStandards must be set before Name. Write
 * and Read persist the arrays in a fixed field order that both sides must keep in step.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.ThermalCommon;
using System.ComponentModel;
using CalroVex.Utils;
using System;
using CalroVex.CommonComponents.General.FastSerialization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis
{
  public class tempCalItem : ICloneable, IWritable, ILegacyFormatReadable
  {
    /// <summary>
    /// Number of slots in every per-type array; each array is indexed by the integer value of
    /// TempCalType.
    /// </summary>
    public const int Size = 5;

    /// <summary>
    /// Measured onset temperature per slot; the Ref slot holds the reference melt temperature
    /// (TMeltRef).
    /// </summary>
    readonly double[] tempMeas = new double[Size];
    /// <summary>
    /// Measured enthalpy per slot, stored as an absolute value; the Ref slot holds EnthalpyRef.
    /// </summary>
    readonly double[] hfMeas = new double[Size];
    readonly double[] onsetSlope = new double[Size];
    /// <summary>
    /// Actual left and right temperatures of the integration window last used per slot, as opposed
    /// to the offsets below, which are distances from TMeltRef.
    /// </summary>
    protected double[] tempLeft = new double[Size];
    protected double[] tempRight = new double[Size];
    /// <summary>
    /// Distances below and above TMeltRef that autoCalc uses to build the window; the constructors
    /// fill them with 14 and 16, and SetOffset changes them.
    /// </summary>
    readonly double[] tempOffsetLeft = new double[Size];
    readonly double[] tempOffsetRight = new double[Size];
    readonly Guid[] analysisID = new Guid[Size];
    readonly IAppViewSettings[] viewSettings = new IAppViewSettings[Size];

    bool useTemp;
    bool useKCell;

    IResultsFile _resultsFile;
    internal DictionarySr<string, SampleStandardItem> theStandards;
    protected IResultsZone rz;
    bool panTypeIsOther = false;
    protected string materialName;

    /// <summary>
    /// Parallel to HeatFlowSignals: entry i of each list is the X/Y pair for slot i+1, which
    /// doCalc, myHfFromIds and GraphXVar/GraphYVar all rely on.
    /// </summary>
    private static readonly List<Guid> TempSignals = new List<Guid>
        { ThermalVariableConstants.SampleTCUncalib, ThermalVariableConstants.SampleTCUncalib , ThermalVariableConstants.SamplePanTCUncalib };

    private static readonly List<Guid> HeatFlowSignals = new List<Guid>
        { ThermalVariableConstants.NormalizedHeatFlowT1Filt, ThermalVariableConstants.NormalizedHeatFlowT4Filt, ThermalVariableConstants.NormalizedHeatFlowT4PFilt };

    private const double tempOnsetLeftDef = 14, tempOnsetRightDef = 16;
    /// <summary>
    /// Multiplied by RampRate and added to StartTemp to give the earliest temperature the left
    /// window edge may sit at.
    /// </summary>
    private const double minTimeBeforeLowerOffset = 180;
    /// <summary>
    /// The minimum-time lower bound replaces the default left edge only at ramp rates up to this
    /// value.
    /// </summary>
    private const double maxHeatingRateMinTime = 0.05;
    /// <summary>
    /// Multiplier applied to the standard's UserHf in copyFrom; dump labels the stored enthalpies
    /// J/kg.
    /// </summary>
    private const double gmPerKg = 1000;

    const string standardPrefix = "Trios.DSC.Standard.";
    /// <summary>
    /// Any name beginning with this text makes Find build a manual-offset standard instead of
    /// searching the dictionary.
    /// </summary>
    public static string manualOffsetName = Resources.CalFactory_ManualOffset;

    //Alternate constructor used in factory for calibrating.
    public tempCalItem(IResultsFile rf, int zoneIndex, double referenceEnthalpy, double referenceTMelt)
    {
      // Must be assigned before Name so the Name setter stores "NONAME" directly instead of
      // looking it up in theStandards, which is null here.
      _resultsFile = rf;
      Name = "NONAME";
      EnthalpyRef = referenceEnthalpy;
      TMeltRef = referenceTMelt;
      IsCustom = false;
      // The zone is what doCalc integrates and what checkVariablesPresent inspects.
      rz = ((IResultsFileMain)rf)[zoneIndex];

      theStandards = null;
      MyHf = TempCalType.Ref;

      //Get Initial Values
      if (rf is ResultsFileThermalNG || ((IHasSample)rf).Sample is SampleThermal)
      {
        var rftp = ((IHasSample)rf).Sample as SampleThermal;
        if (rftp != null)
          SampleMass = rftp.SampleSize;
      }

      //By default these will be using unless changed manually
      for (int i = 0; i < Size; ++i)
      {
        tempOffsetLeft[i] = tempOnsetLeftDef;
        tempOffsetRight[i] = tempOnsetRightDef;
      }
    }

    //Factory Constructor
    public tempCalItem(IResultsFile rf, int zoneIndex, string stdName, DictionarySr<string, SampleStandardItem> theStandards)
    {
      IsCustom = false;
      rz = ((IResultsFileMain)rf)[zoneIndex];
      // Assigned before Name, because the Name setter (with _resultsFile null) calls Find, which
      // searches this dictionary.
      this.theStandards = theStandards;

      MyHf = TempCalType.Ref;
      Name = stdName;

      //Get Initial Values
      //thermal
      if (rf is ResultsFileThermalNG)
      {
        var rftp = ((IHasSample)rf).Sample as SampleThermal;
        if (rftp != null)
        {
          SampleMass = rftp.SampleSize;
          // A pan type id containing "other" makes autoCalc skip the reference-centred window and
          // use the minimum-time bound instead.
          panTypeIsOther = rftp.PanTypeId.ToLower().Contains("other");
        }
      }

      //By default these will be using unless changed manually
      for (int i = 0; i < Size; ++i)
      {
        tempOffsetLeft[i] = tempOnsetLeftDef;
        tempOffsetRight[i] = tempOnsetRightDef;
      }
    }

    //Custom Standard Item
    public tempCalItem([Localizable(false)] string stdName)
    {
      // Takes the standards from the running instrument, so the Name assignment below can find
      // stdName.
      if (MainApp.App is IHasInstrument d)
      {
        var thermal = d.Instrument as IThermalInstrument;
        if (thermal != null)
          theStandards = thermal.StandardsItems;
      }
      IsCustom = true;

      MyHf = TempCalType.Ref;
      materialName = stdName;
      Name = stdName;
      // Seeding the T4P, T4 and T1 slots with the reference values makes hasCalc true for them
      // whenever EnthalpyRef is nonzero, so AutoCalc will not overwrite a custom standard with
      // integrated results.
      SetTm(TMeltRef, TempCalType.T4P);
      SetTm(TMeltRef, TempCalType.T4);
      SetTm(TMeltRef, TempCalType.T1);
      SetHf(EnthalpyRef, TempCalType.T4P);
      SetHf(EnthalpyRef, TempCalType.T4);
      SetHf(EnthalpyRef, TempCalType.T1);
    }

    //Alt constructor used when loading analysis
    public tempCalItem()
    {
      IsCustom = false;
      MyHf = TempCalType.Ref;
    }

    public TempCalType MyHf { get; set; }
    public double RampRate { get; set; }
    public double StartTemp { get; set; }

    //Data
    public double SampleMass { get; set; }
    public string FileName
    {
      get { return rz != null ? rz.File.FullFileName : null; }
    }

    public bool IsCustom { get; set; }
    public bool IsManualOffset { get; set; }

    //GUI
    public bool MarkForDelete { get; set; }

    /// <summary>
    /// Setting the name either stores it as-is (items built with a results file) or resolves it
    /// through Find and copyFrom, which also overwrites materialName, EnthalpyRef and TMeltRef from
    /// the matched standard.
    /// </summary>
    public string Name
    {
      get
      {
        return materialName;
      }
      set
      {
        if (_resultsFile != null)
          materialName = value; //Used factory or Copies will set the material to name 
        else
        {
          var stdSource = Find(value);
          copyFrom(stdSource);
        }
      }
    }

    public virtual bool IsUserStandard
    {
      // True for any name that lacks the built-in standard prefix, including manual-offset names.
      get { return !Name.StartsWith(standardPrefix); }
    }

    /// <summary>
    /// Rebuilds this item as the average of every item in fullList with the same Name. Temperatures
    /// and slopes are averaged over items with useTemp, enthalpies over items with useKCell, and
    /// window endpoints over items with either flag. For example, two items with useTemp and T4
    /// onsets of 156.4 and 156.8 give 156.6. The Ref slot is averaged like the others, so with no
    /// useTemp contributor TMeltRef ends at 0.
    /// </summary>
    public void Merge(List<tempCalItem> fullList)
    {
      int countAll = 0;
      int countKCell = 0;
      int countTemp = 0;
      int countData = 0;
      useKCell = false;
      useTemp = false;

      // Summed only over items with useKCell, then averaged into SampleMass for the cell-constant
      // report.
      double sampleMass = 0;
      for (var i = 0; i < Size; ++i)
      {
        tempMeas[i] = 0;
        hfMeas[i] = 0;
        onsetSlope[i] = 0;
        tempLeft[i] = 0;
        tempRight[i] = 0;
      }

      // The flags were reset above, so this item's own flags end up true only if some matching
      // item in fullList has them set.
      foreach (var ti in fullList)
      {
        if (ti.Name == Name) //Found one for merge
        {
          ++countAll;
          if (ti.useKCell)
          {
            useKCell = true;
            ++countKCell;
          }

          if (ti.useTemp)
          {
            useTemp = true;
            ++countTemp;
          }

          if (ti.useKCell || ti.useTemp)
            ++countData;

          for (var i = 0; i < Size; ++i)
          {
            if (ti.useKCell) // Used for k cell calculation
              hfMeas[i] += ti.hfMeas[i];
            
            if (ti.useTemp) //Used for temp calc
            {
              onsetSlope[i] += ti.onsetSlope[i];
              tempMeas[i] += ti.tempMeas[i];
            }
            
            if (ti.useKCell || ti.useTemp) //Used for temperature offsets
            {
              tempLeft[i] += ti.tempLeft[i];
              tempRight[i] += ti.tempRight[i];
            }
          }

          //Only used for KCells Report
          if (ti.useKCell)
            sampleMass += ti.SampleMass;
        }
      }

      // The divisions are guarded by each count separately, so a category with no contributors
      // keeps the zeros written above instead of dividing by zero.
      if (countAll > 0)
      {
        for (var i = 0; i < Size; ++i)
        {
          if (countTemp > 0)
          {
            tempMeas[i] /= countTemp;
            onsetSlope[i] /= countTemp;
          }
          if (countKCell > 0)
            hfMeas[i] /= countKCell;
          if (countData > 0)
          {
            tempLeft[i] /= countData;
            tempRight[i] /= countData;
          }
        }
        if (countKCell > 0)
          SampleMass = sampleMass / countKCell;
      }
    }

    public double GetHf(TempCalType tct)
    {
      return hfMeas[(int)tct];
    }
    public void SetHf(double hf, TempCalType tct)
    {
      hfMeas[(int)tct] = hf;
    }

    public double GetTm(TempCalType tct)
    {
      return tempMeas[(int)tct];
    }
    public void SetTm(double tm, TempCalType tct)
    {
      tempMeas[(int)tct] = tm;
    }

    /// <summary>
    /// Returns the single reference melt temperature whatever slot type is passed.
    /// </summary>
    public double GetTmRef(TempCalType tct)
    {
      return TMeltRef;
    }

    public void SetTmRef(double tm, TempCalType tct)
    {
      TMeltRef = tm;
    }

    public double GetSlope(TempCalType tct)
    {
      return onsetSlope[(int)tct];
    }
    public void SetSlope(double tm, TempCalType tct)
    {
      onsetSlope[(int)tct] = tm;
    }

    /// <summary>
    /// Positive when the slot's measured onset is above the reference; e.g. a measured 157.1
    /// against 156.6 gives 0.5.
    /// </summary>
    public double GetOffset(TempCalType tct)
    {
      return GetTm(tct) - TMeltRef;
    }

    public bool UseTemp
    {
      get { return useTemp; }
      set { useTemp = value; }
    }
    public bool UseKCell
    {
      get { return useKCell; }
      set { useKCell = value; }
    }

    /// <summary>
    /// A slot counts as valid once it holds a nonzero, non-NaN enthalpy, whether it came from
    /// integration, a stored analysis or reference seeding.
    /// </summary>
    public bool IsValid(TempCalType tct)
    {
      return hasCalc(tct);
    }

    //So as not to break too many other places.
    public double Enthalpy
    {
      get { return GetHf(MyHf); }
      set { SetHf(value, MyHf); }
    }
    public double EnthalpyRef
    {
      get { return GetHf(TempCalType.Ref); }
      set { SetHf(value, TempCalType.Ref); }
    }
    public double TMelt
    {
      get { return GetTm(MyHf); }
      set { SetTm(value, MyHf); }
    }

    public double TMeltRef
    {
      get { return GetTm(TempCalType.Ref); }
      set { SetTm(value, TempCalType.Ref); }
    }
    public virtual double Offset
    {
      get { return TMelt - TMeltRef; } //Used in calibration table only
    }
    /// <summary>
    /// Cell constant for the currently selected MyHf slot: EnthalpyRef divided by the measured
    /// enthalpy, or NaN when that enthalpy is zero. With MyHf left at Ref it is 1 for any nonzero
    /// reference.
    /// </summary>
    public double KCell
    {
      get
      {
        if (Enthalpy.NotZeroish())
          return EnthalpyRef / Enthalpy;
        return double.NaN;
      }
    }
    /// <summary>
    /// Returns 1 when the reference enthalpy is zero; otherwise the ratio, e.g. 28450 / 28000 ≈
    /// 1.016. It is NaN when the slot enthalpy is NaN, which is what doCalc writes after a failed
    /// integration.
    /// </summary>
    public double GetKCell(TempCalType tct)
    {
      var hf = GetHf(tct);
      var hfRef = GetHf(TempCalType.Ref);

      var cellConst = hfRef.IsZeroish() ? 1 : hfRef / hf;
      return cellConst;
    }

    public void SetOffset(TempCalType tct, double lowerOffsetTemp, double upperOffsetTemp)
    {
      tempOffsetLeft[(int)tct] = lowerOffsetTemp;
      tempOffsetRight[(int)tct] = upperOffsetTemp;
    }

    public IResultsZone Zone
    {
      get { return rz; }
    }

    public double LeftPt(TempCalType tct)
    {
      return tempLeft[(int)tct];
    }
    public double RightPt(TempCalType tct)
    {
      return tempRight[(int)tct];
    }

    public Guid GetAnalysisID(TempCalType tct)
    {
      return analysisID[(int)tct];
    }
    public void SetAnalysisID(TempCalType tct, Guid modelId)
    {
      analysisID[(int)tct] = modelId;
    }

    public IAppViewSettings GetViewSettings(TempCalType tct)
    {
      return viewSettings[(int)tct];
    }
    public void SetViewSettings(TempCalType tct, IAppViewSettings vs)
    {
      viewSettings[(int)tct] = vs;
    }

    public virtual bool CheckVariablesPresent()
    {
      var list = new List<Guid>();
      list.AddRange(TempSignals);
      list.AddRange(HeatFlowSignals);
      return checkVariablesPresent(list);
    }

    /// <summary>
    /// Collects the display name of each variable missing from the zone (or "UNKNOWN" when the
    /// variable manager has no entry), shows all of them in one message box, and returns true only
    /// when none are missing.
    /// </summary>
    protected bool checkVariablesPresent(List<Guid> variablesToCheck)
    {
      //Check Variables
      bool missing = false;
      var sb = new StringBuilder(Resources.CalibrationMissingVariablesError);

      foreach (var var in variablesToCheck)
      {
        if (!Zone.Matrix.ContainsVariable(var))
        {
          missing = true;
          var v = VariablesManager.Instance.FindVariable(var);
          var name = "UNKNOWN";
          if (v != null)
            name = v.GetCurrentName(((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences, null);
          sb.AppendLine();
          sb.Append(name);
        }
      }
      if (missing)
        TAMessageBox.Show(MainApp.App.MainForm, Resources.CalibrationError, sb.ToString(), MessageBoxIcon.Exclamation);

      return !missing;
    }

    /// <summary>
    /// Cell-constant use is switched on only for names containing "Indium", and temperature use
    /// only when slots 1 to 3 all have a measured onset; any NaN in those slots turns the matching
    /// flag off.
    /// </summary>
    protected virtual void setDefaultUse()
    {
      var kc = Name.Contains("Indium");
      var tm = true;
      for (int i = 1; i < 4; ++i)
      {
        TempCalType tc = (TempCalType)i;
        if (double.IsNaN(GetKCell(tc)))
          kc = false;
        if (double.IsNaN(GetTm(tc)))
          tm = false;
      }

      UseKCell = kc;
      UseTemp = tm;
    }

    /// <summary>
    /// Maps an X/Y variable pair to its slot (i + 1). Any pair not in the parallel lists yields
    /// Ref, which FetchAnalysis treats as "ignore this model".
    /// </summary>
    private TempCalType myHfFromIds(Guid xId, Guid yId)
    {
      for (int i = 0; i < HeatFlowSignals.Count; ++i)
      {
        if (TempSignals[i] == xId && HeatFlowSignals[i] == yId)
          return (TempCalType)(i + 1);
      }
      return TempCalType.Ref;
    }

    /// <summary>
    /// Reads every peak-integration model stored for this zone into the matching slot; when two
    /// models target the same slot, the later one in the document's list wins.
    /// </summary>
    public virtual void LoadPreviousAnalysis(IResultsFile rf)
    {
      IAnalysisDoc doc =
          ((IResultsFileMain)rf).Doc != null ? ((IResultsFileMain)rf).Doc as IAnalysisDoc : null;

      if (doc != null)//This should never be null really
      {
        var analysisIds = doc.GetAnalysisIdsFromAnalysedZone(rz.Id);
        foreach (var aid in analysisIds)
        {
          var model = doc.GetAnalysis(aid);
          if (model is PeakIntegrationModel)
            FetchAnalysis(model as PeakIntegrationModel);
        }
      }
    }

    /// <summary>
    /// Stores a model's onset, absolute enthalpy and onset slope only when all three outputs are
    /// present and its signals map to a measurement slot; otherwise the item is left unchanged. It
    /// returns true either way.
    /// </summary>
    public bool FetchAnalysis(PeakIntegrationModel peakInt)
    {
      double onsetX = double.NaN;
      double enthalpy = double.NaN;
      double slope = double.NaN;
      //This should just be a peak integration - Nothing else should be getting passed in here
      foreach (var ap in peakInt.OutputParameters)
      {
        if (ap.Scalar.Id == ScalarIds.EnthalpyNormalized)
          enthalpy = ap.Value;
        else if (ap.Scalar.Id == AnalysisScalarIds.OnsetX)
          onsetX = ap.Value;
        else if (ap.Scalar.Id == AnalysisScalarIds.OnsetSlope)
          slope = ap.Value;
      }

      var myHf = myHfFromIds(peakInt.AnalysedXVariable, peakInt.AnalysedYVariable);

      if (myHf != TempCalType.Ref && !double.IsNaN(enthalpy) && !double.IsNaN(onsetX) && !double.IsNaN(slope))
      {
        SetTm(onsetX, myHf);
        SetHf(Math.Abs(enthalpy), myHf);
        SetSlope(slope, myHf);
      }

      return true;
    }

    /// <summary>
    /// AutoCalc runs first because setDefaultUse checks the values it produces.
    /// </summary>
    public void InitCalc()
    {
      if (Name != null)
      {
        AutoCalc();
        setDefaultUse();
      }
    }
    public virtual bool AutoCalc()
    {
      autoCalc(TempCalType.T4P);
      autoCalc(TempCalType.T4);
      autoCalc(TempCalType.T1);
      return true;
    }
    /// <summary>
    /// Skips slots that already hold a valid enthalpy, so seeded or previously loaded results are
    /// kept.
    /// </summary>
    private void autoCalc(TempCalType tct)
    {
      if (!hasCalc(tct))
      {
        // E.g. StartTemp 120 and RampRate 0.05 give 120 + 0.05 × 180 = 129.
        double minTimeCalcTemp = StartTemp + RampRate * minTimeBeforeLowerOffset;

        double leftAptTemp = 0.0;
        double rightAptTemp = 0.0;

        if (panTypeIsOther) //Both offsets start at min time calc temp
        {
          leftAptTemp = minTimeCalcTemp;
          // The right edge is set high enough that the window runs to the end of the data range.
          rightAptTemp = 999;
        }
        else
        {
          // With TMeltRef 156.6 and the default offsets this gives a window of 142.6 to 172.6.
          leftAptTemp = TMeltRef - tempOffsetLeft[(int)tct];
          rightAptTemp = TMeltRef + tempOffsetRight[(int)tct];

          // E.g. StartTemp 140 at RampRate 0.05 gives 149, which is above 142.6, so the window
          // starts at 149 instead.
          if (minTimeCalcTemp > leftAptTemp && RampRate <= maxHeatingRateMinTime)//Min time calc temp greater than default left offset
          {
            leftAptTemp = minTimeCalcTemp;
          }
        }

        doCalc(tct, leftAptTemp, rightAptTemp);
      }
    }

    /// <summary>
    /// Integrates the slot's heat-flow signal against its temperature signal between leftTemp and
    /// rightTemp, then reads onset, enthalpy and slope back from the zone's scalar pool. It returns
    /// false when the integration throws or the signals are absent. In every case the window used
    /// is recorded in tempLeft/tempRight.
    /// </summary>
    private bool doCalc(TempCalType tct, double leftTemp, double rightTemp)
    {
      // The signal lists have no entry for Ref, so slot n uses list entry n − 1.
      int index = (int)tct - 1; //Apts start at 1
      var xVar = TempSignals[index];
      var yVar = HeatFlowSignals[index];

      if (rz.Matrix.ContainsVariable(xVar) && rz.Matrix.ContainsVariable(yVar))
      {
        try
        {
          // The results are not returned; this call leaves them in rz.ScalarPool, which the lines
          // after the try block read.
          AnalysisUtils.CalculateEnthalpy(rz, yVar, xVar, leftTemp, rightTemp);
        }
        catch (Exception)
        {
          // NaN marks the slot as not calculated for hasCalc and makes GetKCell NaN, which
          // switches the flags off in setDefaultUse.
          SetTm(double.NaN, tct);
          SetHf(double.NaN, tct);
          tempLeft[(int)tct] = leftTemp;
          tempRight[(int)tct] = rightTemp;
          return false;
        }

        SetTm(rz.ScalarPool[AnalysisScalarIds.OnsetX].GetNumericValue(), tct);
        
        SetHf(Math.Abs(rz.ScalarPool[ScalarIds.EnthalpyNormalized].GetNumericValue()), tct);
        SetSlope(rz.ScalarPool[ScalarIds.OnsetCalSlope].GetNumericValue(), tct);

        tempLeft[(int)tct] = leftTemp;
        tempRight[(int)tct] = rightTemp;
        return true;
      }
      else
      {
        // Without the signals, the slot is filled with the reference values, so its offset is 0,
        // its cell constant is 1, and hasCalc treats it as calculated.
        SetTm(TMeltRef, tct);
        SetHf(EnthalpyRef, tct);

        tempLeft[(int)tct] = leftTemp;
        tempRight[(int)tct] = rightTemp;
        return false;
      }
    }

    /// <summary>
    /// Both checks are needed: a zero enthalpy means never filled, and NaN means a failed
    /// integration.
    /// </summary>
    private bool hasCalc(TempCalType tct)
    {
      return GetHf(tct).NotZeroish() && !double.IsNaN(GetHf(tct));
    }

    /// <summary>
    /// Manual-offset names get a newly built standard; other names are matched exactly against
    /// NameID. If nothing matches, a default SampleStandardItem comes back, so the Name setter then
    /// takes that item's values.
    /// </summary>
    protected virtual SampleStandardItem Find(string sampleName)
    {
      if (sampleName.StartsWith(manualOffsetName))
      {
        SampleStandardItem ssi = new SampleStandardItem(sampleName, 100f, 0f);

        return ssi;
      }

      foreach (SampleStandardItem ssi in theStandards.Values)
      {
        var nameid = ssi.NameID;
        if (nameid == sampleName)
          return ssi;
      }

      return new SampleStandardItem();
    }

    /// <summary>
    /// Writes the fields directly rather than through Name, so the setter's lookup does not run
    /// again.
    /// </summary>
    private void copyFrom(SampleStandardItem stdSource)
    {
      materialName = stdSource.NameID;
      // E.g. a UserHf of 28.45 becomes an EnthalpyRef of 28450.
      EnthalpyRef = stdSource.UserHf * gmPerKg;
      TMeltRef = stdSource.UserTemperature;
    }

    //For Debug Only - keep it the public sig will break
    public override string ToString()
    {
      var text = Name + " Std: " +
      Enthalpy.ToString("G4") + " " +
      TMelt.ToString("F2") + " User: " +
      EnthalpyRef.ToString("G4") + " " +
      TMeltRef.ToString("F2");

      return text;
    }

    //For Debug Only - keep it
    [Localizable(false)]
    public void Dump()
    {
      System.Diagnostics.Trace.WriteLine("Dump: " + Name + " MyHf: " + MyHf.ToString() +
          " UseTemp: " + UseTemp.ToString() +
          " UseKCell: " + UseKCell.ToString() +
          " IsCustom: " + IsCustom.ToString());

      for (int i = 0; i < Size; ++i)
        System.Diagnostics.Trace.WriteLine("  " + dump((TempCalType)i));
    }


    //For Debug Only - keep it
    [Localizable(false)]
    private string dump(TempCalType tct)
    {
      return tct.ToString() + " : " +
          GetTm(tct).ToString("F2") + " : " +
          GetHf(tct).ToString("G4") + " J/kg" +
          " [" + tempLeft[(int)tct].ToString("F2") + " - " +
          tempRight[(int)tct].ToString("F2") + "] ";
    }

    /// <summary>
    /// Copies only MyHf, the name and the five measured arrays. The offsets, analysis ids, view
    /// settings, usage flags, zone and standards keep the default-constructor state. materialName
    /// is set directly, which avoids the Name setter's lookup.
    /// </summary>
    public object Clone()
    {
      var newTci = new tempCalItem();
      newTci.MyHf = MyHf;
      newTci.materialName = materialName;
      for (int i = 0; i < Size; ++i)
      {
        newTci.tempMeas[i] = tempMeas[i];
        newTci.hfMeas[i] = hfMeas[i];
        newTci.onsetSlope[i] = onsetSlope[i];
        newTci.tempLeft[i] = tempLeft[i];
        newTci.tempRight[i] = tempRight[i];
      }
      return newTci;
    }

    /// <summary>
    /// Replaces every slot from index 1 upward with the reference temperature and enthalpy, so each
    /// offset becomes 0 and each cell constant becomes 1.
    /// </summary>
    public void UpdateToRef()
    {
      for (int i = 1; i < Size; ++i)
      {
        tempMeas[i] = TMeltRef;
        hfMeas[i] = EnthalpyRef;
      }
    }

    /// <summary>
    /// Orders items by reference melt temperature, treating values that are nearly equal as ties; a
    /// 156.6 standard sorts before a 231.9 one.
    /// </summary>
    public static int sortCompare(tempCalItem tci1, tempCalItem tci2)
    {
      var s1 = tci1.GetTm(TempCalType.Ref);
      var s2 = tci2.GetTm(TempCalType.Ref);
      return s1.EqualishTo(s2) ? 0 : s1 > s2 ? 1 : -1;
    }

    #region Write and Read (IWritable, IReadable)

    /// <summary>
    /// The helper writes the object header with ObjectTypeId and Version, then calls
    /// FastWriteContent to write the body.
    /// </summary>
    public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Keyword elementKeyword = null)
    {
      EntityId entityId = writer.GetNextEntityId(entityIdToUse);

      FastSerializationWriteHelperV2.Write(
        writer,
        entityId,
        ObjectTypeId,
        Version,
        FastWriteContent, context);

      return entityId;
    }
    private byte Version { get { return 2; } }
    /// <summary>
    /// Version 1 data holds 4 doubles per array and version 2 holds Size; any other version is read
    /// as 4.
    /// </summary>
    private int hfVersionSize(byte version)
    {
      switch (version)
      {
        case 1: return 4;
        case 2: return Size;
      }

      return 4;
    }
    private short ObjectTypeId { get { return 12369; } }

    /// <summary>
    /// The field order here must match the order of the reads in FastReadContent: name,
    /// length-prefixed zone id, the seven arrays, ramp rate, MyHf as an int, then IsCustom, useTemp
    /// and useKCell.
    /// </summary>
    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      writer.WriteField(entityId, Fields.MaterialName, materialName, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);
      // A null zone is written as Guid.Empty.
      var zoneId = ((IResultsZoneMain)rz)?.Id ?? Guid.Empty;
      writer.WriteLegacyFormatOnly(16);//sizeof Guid, but TAOS 3.5.4 __read__ doesn't do any size checking in AttributeFormat Reader
      writer.WriteField(entityId, Fields.ZoneId, zoneId, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);

      WriteDoubles(writer, entityId, Fields.MeasuredTemperatures, tempMeas);
      WriteDoubles(writer, entityId, Fields.MeasuredEnthalpies, hfMeas);
      WriteDoubles(writer, entityId, Fields.OnsetSlopes, onsetSlope);

      WriteDoubles(writer, entityId, Fields.LeftEndpointTemperatures, tempLeft);
      WriteDoubles(writer, entityId, Fields.RightEndpointTemperatures, tempRight);
      WriteDoubles(writer, entityId, Fields.LeftTemperatureOffsets, tempOffsetLeft);
      WriteDoubles(writer, entityId, Fields.RightTemperatureOffsets, tempOffsetRight);

      writer.WriteField(entityId, Fields.RampRateDouble, RampRate, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);

      writer.WriteEnumField(
        entityId, 
        Fields.TemperatureCalibrationType,
        typeof(TempCalType),
        typeof(TemperatureCalibrationType),
        (int)MyHf,
        TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);

      writer.WriteField(entityId, Fields.IsCustom, IsCustom, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);
      writer.WriteField(entityId, Fields.UseTemperature, useTemp, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);
      writer.WriteField(entityId, Fields.UseKCell, useKCell, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);
    }

    /// <summary>
    /// Always writes Size doubles under a new random external-data name; count is captured once so
    /// the write lambda does not read Size itself.
    /// </summary>
    private void WriteDoubles<T>(IWriter writer, EntityId entityId, Field<T> field, double[] values)
    {
      int count = Size;
      writer.WriteExternalDataField(entityId, field, Guid.NewGuid().ToString("n"),
        values, (v, w) =>
        {
          for (int i = 0; i < count; ++i)
          {
            w.Write(v[i]);
          }
        }, TargetFormatFlags.TriFile | TargetFormatFlags.TarFile);
    }

    /// <summary>
    /// The body is read only when the header check passes; the return value reports whether the
    /// header was valid.
    /// </summary>
    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      var helper = new FastSerializationReadHelper2(
        ObjectTypeId,
        Version,
        reader,
        log,
        this);

      byte version;
      int byteCount;

      var wasValid = helper.PreRead(out version, out byteCount);

      if (wasValid)
      {
        FastReadContent(reader, log, version, byteCount, o);
        helper.PostRead();
      }
      return wasValid;
    }
    /// <summary>
    /// Reads the fields in the same order FastWriteContent writes them. Each array takes
    /// hfVersionSize doubles, so in version 1 data the last slot keeps its current value. Always
    /// returns true.
    /// </summary>
    private bool FastReadContent(BinaryReader r, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
    {
      materialName = r.ReadString();
      int count = r.ReadInt32();
      var aBytes = r.ReadBytes(count);
      // The zone id is read from the stream but is not assigned to rz.
      var id = new Guid(aBytes);

      var size = hfVersionSize(thisVersion);
      ReadDoubles(r, size, tempMeas);
      ReadDoubles(r, size, hfMeas);
      ReadDoubles(r, size, onsetSlope);
      ReadDoubles(r, size, tempLeft);
      ReadDoubles(r, size, tempRight);
      ReadDoubles(r, size, tempOffsetLeft);
      ReadDoubles(r, size, tempOffsetRight);
      RampRate = r.ReadDouble();
      // Read as a plain int, matching the integer value WriteEnumField is given on write.
      MyHf = (TempCalType)r.ReadInt32();
      IsCustom = r.ReadBoolean();
      useTemp = r.ReadBoolean();
      useKCell = r.ReadBoolean();

      return true;
    }
    private void ReadDoubles(System.IO.BinaryReader r, int cnt, double[] dd)
    {
      for (int i = 0; i < cnt; ++i)
        dd[i] = r.ReadDouble();
    }
    #endregion Write and Read (IWritable, IReadable)

    #region Charting stuff
    /// <summary>
    /// Chart X and Y signals for a measurement slot, looked up with the same n − 1 offset doCalc
    /// uses.
    /// </summary>
    public static Guid GraphXVar(TempCalType tct)
    {
      var idx = (int)tct - 1;
      return TempSignals[idx];
    }
    public static Guid GraphYVar(TempCalType tct)
    {
      var idx = (int)tct - 1;
      return HeatFlowSignals[idx];
    }

    /// <summary>
    /// Writes the item's MyHf-slot melt temperature, offset and cell constant into row irow of the
    /// matrix.
    /// </summary>
    public static void FillRow(ResultsMatrix rm, int irow, tempCalItem tci)
    {
      rm.SetValue(VariableConstants.Temperature, irow, tci.TMelt, FromExperiment.CoordinateSystem);
      rm.SetValue(ThermalVariableConstants.TemperatureOffset, irow, tci.Offset, FromExperiment.CoordinateSystem);
      rm.SetValue(ThermalVariableConstants.CellConstant, irow, tci.KCell, FromExperiment.CoordinateSystem);
    }
    #endregion Charting stuff
  }
}
