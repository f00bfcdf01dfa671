/*
 * Derives extensional stress, extensional strain and zone time for an LS1 results matrix from the
 * load and displacement channels. It also picks default graph axes, spreadsheet columns and
 * standard variables from the procedure and ramp type. PopulateVariableMaps records two dependency
 * chains: displacement to strain from displacement, to unadjusted strain, to strain; and load to
 * unadjusted stress, to stress. CalcValue sends each variable to its calculator on first use and
 * stores that calculator in ForwardCalculations, so later points go straight to it. Geometry
 * constants are read lazily into NaN or null caches, and OnGeometryChanged clears them before the
 * base handler runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
  /// <summary>
  /// When no clamp geometry is given, the three zero constants read as 0.0 rather than coming from
  /// the geometry.
  /// </summary>
  public class Ls1MatrixCalculator : ResultsMatrixCalculator
  {
    /// <summary>
    /// Supplies the linear stress and strain constants, the zero corrections and adjustments, the
    /// specimen direction and the extensometer choice; the reference itself is fixed at
    /// construction.
    /// </summary>
    private readonly ElectroForceClampGeometry _clampGeometry;

    /// <summary>
    /// NaN means "not read yet". A geometry value that is itself NaN cannot be told apart from
    /// this, so it is fetched again on every access.
    /// </summary>
    private double _strainCorrection = double.NaN;
    private double _stressAdjustment = double.NaN;
    private double _strainAdjustment = double.NaN;

    /// <summary>
    /// Null until first read; ResetGeometryVariables leaves it alone, so the first answer from the
    /// matrix is kept for the object's lifetime.
    /// </summary>
    private bool? _strainExtensometerPresent;

    /// <summary>
    /// Cached on first read and cleared by ResetGeometryVariables, so a change of specimen direction
    /// is picked up on the next read.
    /// </summary>
    private double? _constantSign;

    public Ls1MatrixCalculator(ResultsMatrix matrix, ElectroForceClampGeometry clampGeometry)
      : base(matrix)
    {
      _clampGeometry = clampGeometry;
    }

    #region Properties

    /// <summary>
    /// Added to the displacement-based strain before the sign is applied, so in compression the
    /// correction is negated along with the strain.
    /// </summary>
    private double StrainCorrection
    {
      get
      {
        if (double.IsNaN(_strainCorrection))
        {
          _strainCorrection = _clampGeometry != null
            ? _clampGeometry.ExtensionalStrainZeroCorrection
            : 0.0;
        }
        return _strainCorrection;
      }
    }

    /// <summary>
    /// Added to the unadjusted stress after the sign has been applied, so it shifts the final value
    /// the same way in tension and compression.
    /// </summary>
    private double StressAdjustment
    {
      get
      {
        if (double.IsNaN(_stressAdjustment))
        {
          _stressAdjustment = _clampGeometry != null 
            ? _clampGeometry.ExtensionalStressZeroAdjustment 
            : 0.0;
        }
        return _stressAdjustment;
      }
    }

    /// <summary>
    /// Added to the unadjusted strain after the sign, whichever source that strain came from, the
    /// extensometer or displacement.
    /// </summary>
    private double StrainAdjustment
    {
      get
      {
        if (double.IsNaN(_strainAdjustment))
        {
          _strainAdjustment = _clampGeometry != null 
            ? _clampGeometry.ExtensionalStrainZeroAdjustment 
            : 0.0;
        }
        return _strainAdjustment;
      }
    }

    /// <summary>
    /// Tells CalcExtensionalStrainUnadjusted whether the matrix holds an extensometer strain column
    /// it could read.
    /// </summary>
    private bool StrainExtensometerPresent
    {
      get
      {
        if(!_strainExtensometerPresent.HasValue)
          _strainExtensometerPresent = Matrix.ContainsVariable(ElectroForceVariableConstants.ExtensionalStrainExtensometer);
        return _strainExtensometerPresent.Value;
      }
    }

    /// <summary>
    /// Gives -1.0 for Compression and 1.0 for every other direction; it flips the sign of both
    /// displacement-based strain and unadjusted stress.
    /// </summary>
    private double ConstantSign
    {
      get
      {
        if(!_constantSign.HasValue)
          _constantSign = _clampGeometry.Direction == SpecimenDirection.Compression ? -1.0 : 1.0;
        return _constantSign.Value;
      }
    }

    #endregion

    #region Access from Infrastructure

    /// <summary>
    /// Clears the caches first, so anything the base handler triggers fetches constants from the
    /// changed geometry instead of stale cached ones.
    /// </summary>
    protected override void OnGeometryChanged(object sender, SingleEventArgs e)
    {
      ResetGeometryVariables();
      base.OnGeometryChanged(sender, e);
    }

    #endregion

    #region Graph Default

    /// <summary>
    /// ProcedureType and RampType are read below, so they must be initialized first. CYC picks the
    /// peak/valley or plain cyclic axes, MON picks the monotonic axes, and any other procedure
    /// falls back to the base defaults.
    /// </summary>
    protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
    {
      CheckProcedureAndRampTypeInitialized();

      if (ProcedureType == ProcedureType.CYC)
      {
        // For cyclic tests RampType holds an EsgCaptureType; only PeakValley gets its own axes.
        EsgCaptureType cyc = (EsgCaptureType)RampType;
        switch (cyc)
        {
          case EsgCaptureType.PeakValley:
            return CreatePeakValleyTestDefaultAxes();
          default:
            return CreateCyclicTestDefaultAxes();
        }
      }
      if (ProcedureType == ProcedureType.MON)
      {
        return CreateMonotonicTestDefaultAxes();
      }

      return base.GetDefaultGraphVariables();
    }

    private GraphAxisDefaultsCollection CreateCyclicTestDefaultAxes()
    {
      GraphAxisDefaultsCollection v = new GraphAxisDefaultsCollection();
      AddX1Variable(v, VariableConstants.ExperimentTimeSeconds);
      AddY1Variable(v, ElectroForceVariableConstants.LoadChannel);
      AddY2Variable(v, ElectroForceVariableConstants.DispChannel);
      return v;
    }

    private GraphAxisDefaultsCollection CreatePeakValleyTestDefaultAxes()
    {
      GraphAxisDefaultsCollection v = new GraphAxisDefaultsCollection();
      // Peak/valley data is plotted against cycle count, with load valley and peak on Y1 and
      // displacement valley and peak on Y2.
      AddX1Variable(v, ElectroForceVariableConstants.AxialCount);
      AddY1Variable(v, ElectroForceVariableConstants.LoadChannelValley);
      AddY1Variable(v, ElectroForceVariableConstants.LoadChannelPeak);
      AddY2Variable(v, ElectroForceVariableConstants.DispChannelValley);
      AddY2Variable(v, ElectroForceVariableConstants.DispChannelPeak);
      return v;
    }

    private GraphAxisDefaultsCollection CreateMonotonicTestDefaultAxes()
    {
      GraphAxisDefaultsCollection v = new GraphAxisDefaultsCollection();
      // For monotonic tests RampType is read as an Ls1MonotonicType. A value with no case here
      // throws InvalidOperationException naming that value, rather than returning empty axes.
      Ls1MonotonicType type = (Ls1MonotonicType) RampType;
      switch (type)
      {
        case Ls1MonotonicType.ConstantFrequency:
        case Ls1MonotonicType.ConstantLevel:
          AddX1Variable(v, VariableConstants.ExperimentTimeSeconds);
          AddY1Variable(v, ElectroForceVariableConstants.LoadChannel);
          AddY2Variable(v, ElectroForceVariableConstants.DispChannel);
          break;
        case Ls1MonotonicType.CreepSoak:
          AddX1Variable(v, VariableConstants.ExperimentTimeSeconds);
          AddY1Variable(v, VariableConstants.Temperature);
          AddY2Variable(v, ElectroForceVariableConstants.DispChannel);
          break;
        case Ls1MonotonicType.Ramp:
          AddX1Variable(v, VariableConstants.ExtensionalStrain);
          AddY1Variable(v, VariableConstants.ExtensionalStress);
          break;
        default:
          throw new InvalidOperationException(String.Format("Unhandled {0}: {1}", "RampType", type));
      }
      return v;
    }

    #endregion

    #region Spread Default

    /// <summary>
    /// MON gets a fixed nine-column list. Every other procedure lists all variables the matrix
    /// currently holds, in the order the matrix returns them.
    /// </summary>
    protected override List<Guid> GetDefaultSpreadsheetVariables()
    {
      CheckProcedureAndRampTypeInitialized();

      List<Guid> guids = new List<Guid>();
      if (ProcedureType == ProcedureType.MON)
      {
        guids.Add(VariableConstants.ZoneTimeSeconds);
        guids.Add(VariableConstants.Temperature);
        guids.Add(VariableConstants.ExtensionalStress);
        guids.Add(VariableConstants.ExtensionalStrain);
        guids.Add(ElectroForceVariableConstants.LoadCompAcChannel);
        guids.Add(ElectroForceVariableConstants.LoadCompHChannel);
        guids.Add(ElectroForceVariableConstants.LoadChannel);
        guids.Add(ElectroForceVariableConstants.DispChannel);
        guids.Add(ElectroForceVariableConstants.DispCompChannel);
      }
      else
      {
        List<Guid> mg = Matrix.GetVariables();
        guids.AddRange(mg);
      }

      return guids;
    }

    #endregion

    #region Standard Variables

    /// <summary>
    /// Appends to the variables the base put in StandardVariables. RampType is cast to
    /// EsgCaptureType whatever the procedure, but only the CYC branch actually looks at it.
    /// </summary>
    protected override void InitializeStandardVariables()
    {
      base.InitializeStandardVariables();
      var guids = CreateStandardVariables(ProcedureType, (EsgCaptureType) RampType);
      StandardVariables.AddRange(guids);
    }

    /// <summary>
    /// Only CYC with PeakValley yields the seven peak/valley variables. Every other combination,
    /// MON included, gets the twelve-variable list with stress, strain, modulus and the raw
    /// channels.
    /// </summary>
    private List<Guid> CreateStandardVariables(ProcedureType procedureType, EsgCaptureType rampType)
    {
      if (procedureType == ProcedureType.CYC)
      {
        if (rampType == EsgCaptureType.PeakValley)
        {
          return new List<Guid>
                 {
                   VariableConstants.ExperimentTimeSeconds,
                   VariableConstants.ZoneTimeSeconds,
                   ElectroForceVariableConstants.AxialCount,
                   ElectroForceVariableConstants.LoadChannelValley,
                   ElectroForceVariableConstants.LoadChannelPeak,
                   ElectroForceVariableConstants.DispChannelValley,
                   ElectroForceVariableConstants.DispChannelPeak
                 };
        }
      }

      return new List<Guid>
             {
               VariableConstants.ExperimentTimeSeconds,
               VariableConstants.ZoneTimeSeconds,
               ElectroForceVariableConstants.AxialCount,
               VariableConstants.Temperature,
               VariableConstants.ExtensionalStress,
               VariableConstants.ExtensionalStrain,
               VariableConstants.ExtensionalModulus,
               ElectroForceVariableConstants.LoadChannel,
               ElectroForceVariableConstants.DispChannel,
               ElectroForceVariableConstants.LoadCompAcChannel,
               ElectroForceVariableConstants.LoadCompHChannel,
               ElectroForceVariableConstants.DispCompChannel
             };
    }

    protected override ValueStorageType GetDefaultVariableStorageType(Guid variable)
    {
      // Every variable is stored as Hdd, whatever its id.
      return ValueStorageType.Hdd;
    }

    #endregion

    #region Variable Maps

    /// <summary>
    /// ExtensionalModulus is added to whatever list the base getter returns.
    /// </summary>
    protected override List<Guid> UnsuitableCalculatedVariables
    {
      get
      {
        var unsuitable = base.UnsuitableCalculatedVariables;
        unsuitable.Add(VariableConstants.ExtensionalModulus);
        return unsuitable;
      }
    }

    /// <summary>
    /// Each entry names a variable and the inputs it is computed from; Geometry appears where the
    /// value uses clamp constants. The LS1 entries are added before the base maps are populated.
    /// </summary>
    protected override void PopulateVariableMaps()
    {
      PopulateVariablesRequiredBy(ElectroForceVariableConstants.ExtensionalStressUnadjusted,
                                  new[]
                                  {
                                    ElectroForceVariableConstants.LoadChannel,
                                    ResultsFileMonitorableObjects.Geometry
                                  });
      PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress,
                                  new[]
                                  {
                                    ElectroForceVariableConstants.ExtensionalStressUnadjusted
                                  });
      PopulateVariablesRequiredBy(ElectroForceVariableConstants.ExtensionalStrainFromDisp,
                                  new[]
                                  {
                                    ElectroForceVariableConstants.DispChannel,
                                    ResultsFileMonitorableObjects.Geometry
                                  });
      PopulateVariablesRequiredBy(ElectroForceVariableConstants.ExtensionalStrainUnadjusted,
                                  new[]
                                  {
                                    ElectroForceVariableConstants.ExtensionalStrainFromDisp,
                                    ResultsFileMonitorableObjects.Geometry
                                  });
      PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain,
                                  new[]
                                  {
                                    ElectroForceVariableConstants.ExtensionalStrainUnadjusted
                                  });
      PopulateVariablesRequiredBy(VariableConstants.ZoneTimeSeconds,
                                  new[]
                                  {
                                    VariableConstants.ExperimentTimeSeconds
                                  });

      base.PopulateVariableMaps();
    }

    #endregion

    #region Infrastructure Access

    /// <summary>
    /// The first request for one of the six LS1 variables computes the point and caches the
    /// matching method, so later points skip the if-chain. Variables not handled here go to the
    /// base every time and are never cached in this class.
    /// </summary>
    protected override void CalcValue(int variableIndex, int pointNumber)
    {
      Guid variableId = Matrix.GetVariable(variableIndex);

      ForwardCalculation v;
      if (ForwardCalculations.TryGetValue(variableId, out v))
      {
        v.Invoke(variableIndex, pointNumber);
      }
      else
      {
        if (variableId == ElectroForceVariableConstants.ExtensionalStrainFromDisp)
        {
          CalcExtensionalStrainFromDisp(variableIndex, pointNumber);
          ForwardCalculations.Add(variableId, CalcExtensionalStrainFromDisp);
        }
        else if (variableId == ElectroForceVariableConstants.ExtensionalStressUnadjusted)
        {
          CalcExtensionalStressUnadjusted(variableIndex, pointNumber);
          ForwardCalculations.Add(variableId, CalcExtensionalStressUnadjusted);
        }
        else if (variableId == ElectroForceVariableConstants.ExtensionalStrainUnadjusted)
        {
          CalcExtensionalStrainUnadjusted(variableIndex, pointNumber);
          ForwardCalculations.Add(variableId, CalcExtensionalStrainUnadjusted);
        }
        else if (variableId == VariableConstants.ExtensionalStress)
        {
          CalcExtensionalStress(variableIndex, pointNumber);
          ForwardCalculations.Add(variableId, CalcExtensionalStress);
        }
        else if (variableId == VariableConstants.ExtensionalStrain)
        {
          CalcExtensionalStrain(variableIndex, pointNumber);
          ForwardCalculations.Add(variableId, CalcExtensionalStrain);
        }
        else if (variableId == VariableConstants.ZoneTimeSeconds)
        {
          CalcZoneTime(variableIndex, pointNumber);
          ForwardCalculations.Add(variableId, CalcZoneTime);
        }
        else
        {
          base.CalcValue(variableIndex, pointNumber);
        }
      }
    }

    private void CalcExtensionalStrainFromDisp(int variableIndex, int pointNumber)
    {
      // Example: DispChannel 2500 × 0.001 = 2.5; with LinearStrainConstant 0.01 that gives 0.025,
      // plus StrainCorrection 0.005 gives 0.030, and in Compression × -1 gives -0.030.
      double disp_Mm = Matrix.GetDouble(ElectroForceVariableConstants.DispChannel, pointNumber) * 0.001;
      double value = (disp_Mm * _clampGeometry.LinearStrainConstant + StrainCorrection) * ConstantSign;
      RegisterResult(variableIndex,
                     pointNumber,
                     value);
    }

    private void CalcExtensionalStrainUnadjusted(int variableIndex, int pointNumber)
    {
      // The extensometer strain is used only when the matrix has that column and the geometry asks
      // for it. That value is taken as read, without the sign or StrainCorrection applied to
      // displacement strain.
      if (StrainExtensometerPresent && _clampGeometry.UseExtensometerStrain)
      {
        RegisterResult(variableIndex, pointNumber,
                       Matrix.GetDouble(ElectroForceVariableConstants.ExtensionalStrainExtensometer, pointNumber));
      }
      else
      {
        RegisterResult(variableIndex,
                       pointNumber,
                       Matrix.GetDouble(ElectroForceVariableConstants.ExtensionalStrainFromDisp, pointNumber));
      }
    }

    private void CalcExtensionalStressUnadjusted(int variableIndex, int pointNumber)
    {
      double load = Matrix.GetDouble(ElectroForceVariableConstants.LoadChannel, pointNumber);
      // Example: load 10 × LinearStressConstant 0.5 = 5, and in Compression × -1 gives -5.
      double value = load * _clampGeometry.LinearStressConstant * ConstantSign;
      RegisterResult(variableIndex,
                     pointNumber,
                     value);
    }

    private void CalcExtensionalStrain(int variableIndex, int pointNumber)
    {
      double extUnadjusted = Matrix.GetDouble(ElectroForceVariableConstants.ExtensionalStrainUnadjusted, pointNumber);
      // Example: unadjusted strain -0.030 + StrainAdjustment 0.002 = -0.028.
      double value = extUnadjusted + StrainAdjustment;
      RegisterResult(variableIndex,
                     pointNumber,
                     value);
    }

    private void CalcExtensionalStress(int variableIndex, int pointNumber)
    {
      double stressUnadjusted = Matrix.GetDouble(ElectroForceVariableConstants.ExtensionalStressUnadjusted, pointNumber);
      // Example: unadjusted stress -5 + StressAdjustment 0.3 = -4.7.
      double value = stressUnadjusted + StressAdjustment;
      RegisterResult(variableIndex,
                     pointNumber,
                     value);
    }

    /// <summary>
    /// Example: experiment time 125.0 s with a run start of 100.0 s gives a zone time of 25.0 s.
    /// </summary>
    protected void CalcZoneTime(int variableIndex, int pointNumber)
    {
      double experimentTimeSeconds = Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointNumber);
      RegisterResult(variableIndex,
                     pointNumber,
                     experimentTimeSeconds - GetRunTimeAtStart());
    }

    /// <summary>
    /// Stores the start time as a scalar in the zone's main bucket: the experiment time of point 0
    /// on first call. With no points it returns 0 without storing, so a later call once points
    /// exist still records the real start.
    /// </summary>
    protected double GetRunTimeAtStart()
    {
      ScalarBucket bucket = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket;
      if (!bucket.Contains(ScalarIds.RunTimeAtStart))
      {
        if (Matrix.PointCount == 0)
          return 0;

        bucket[ScalarIds.RunTimeAtStart].SetValue(Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0));
      }

      return bucket[ScalarIds.RunTimeAtStart].GetDouble();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Resets the geometry-derived caches so each is fetched again on its next read; the
    /// extensometer flag keeps its value.
    /// </summary>
    private void ResetGeometryVariables()
    {
      _strainCorrection = double.NaN;
      _stressAdjustment = double.NaN;
      _strainAdjustment = double.NaN;
      _constantSign = null;
    }

    #endregion
  }
}
