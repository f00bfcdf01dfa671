/*
 * Builds a flat list of parameter entries that describes an LS1 procedure: first the test type,
 * then the entries of each child step bucket in the procedure's scalar pool. Which entries a step
 * adds depends on its procedure type and, for monotonic steps, its ramp type. Each entry comes
 * from one scalar. The scalar's definition and variable supply the display name, and numeric
 * values are formatted with the current variable preferences. Level, rate and preload entries are
 * read from displacement or load variants, depending on the step's control channel scalar.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
  using CommonComponents;
  using CommonComponents.ApplicationSupport;
  using CommonComponents.General;
  using CommonComponents.InstrumentElectroForce;
  using CommonComponents.ResultsHandler.InstrumentGeneral;
  using ElectroForceData.Data;
  using Properties;
  using System;
  using CalroVex.Common.General;
  using CalroVex.Common.RenmeDor;
  using CalroVex.Utils;

  internal static class LS1ProcedureParameterHelper
  {
    /// <summary>
    /// Entries are added in a fixed order: an optional procedure section, the test type, a steps
    /// section, then each step in the order GetChildBuckets yields them. Whatever
    /// GetParameterInformationFromScalar returns is added, including its default result when a
    /// scalar has no definition or variable.
    /// </summary>
    public static void AddProcedureParameters(IParameterInformationList parameters, IProcedure procedure, bool forParameterViewOrTextExport)
    {
      // For report or LIMS export there is no procedure section heading, so the test type entry
      // comes first in the list.
      if (forParameterViewOrTextExport)
        parameters.Add(ParameterInformation.CreateSection(Resources.ProcedureSectionTitleForParameterViewOrTextExport, new Guid("354c57b2-219c-4872-a143-4b25361865e2")));

      parameters.Add(GetParameterInformationFromScalar(procedure.ScalarPool.MainBucket[ElectroForceScalarIds.Ls1TestType]));

      // The steps heading carries a fixed Guid only for parameter view or text export. The report
      // heading is created without one.
      if (forParameterViewOrTextExport)
        parameters.Add(ParameterInformation.CreateSection(Resources.ProcedureStepsSectionTitleForParameterViewOrTextE, new Guid("8B5DF2F1-96C7-45F1-92C9-3FBC803D5854")));
      else
        parameters.Add(ParameterInformation.CreateSection(Resources.ProcedureStepsSectionTitleForReportOrLimsExport));

      // Each child bucket of the main bucket holds the scalars of one step.
      foreach (ScalarBucket procedureStepScalars in procedure.ScalarPool.GetChildBuckets(procedure.ScalarPool.MainBucket))
      {
        AddStepParameters(parameters, procedureStepScalars);
      }
    }

    /// <summary>
    /// A step whose procedure type is neither Monotonic nor Cyclic adds no entries.
    /// </summary>
    private static void AddStepParameters(IParameterInformationList parameters, CommonComponents.General.ScalarBucket procedureStepScalars)
    {
      var type = (ProcedureType)procedureStepScalars[ScalarIds.ProcedureType].GetInt();

      switch (type)
      {
        case ProcedureType.Monotonic:
          AddMonotonicStepParameters(parameters, procedureStepScalars);
          break;

        case ProcedureType.Cyclic:
          AddCyclicStepParameters(parameters, procedureStepScalars);
          break;
      }
    }

    /// <summary>
    /// Monotonic steps are sorted by their ramp type scalar. A ramp type outside Preload, Soak,
    /// Precycle and Ramp adds nothing.
    /// </summary>
    private static void AddMonotonicStepParameters(IParameterInformationList parameters, CommonComponents.General.ScalarBucket procedureStepScalars)
    {
      var stepType = (Ls1MonotonicType)procedureStepScalars[ScalarIds.RampType].GetInt();
      // The formatted value of the step-type scalar becomes a prefix, joined with a space, on the
      // name of every entry this step adds.
      var procedureStepType = GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.MonotonicStepType]).Value;

      switch (stepType)
      {
        case Ls1MonotonicType.Preload:
          AddMonotonicPreloadParameters(procedureStepScalars, parameters, procedureStepType);
          break;

        case Ls1MonotonicType.Soak:
          AddMonotonicSoakParameters(procedureStepScalars, parameters, procedureStepType);
          break;

        case Ls1MonotonicType.Precycle:
          AddMonotonicPrecycleParameters(procedureStepScalars, parameters, procedureStepType);
          break;

        case Ls1MonotonicType.Ramp:
          AddMonotonicRampParameters(procedureStepScalars, parameters, procedureStepType);
          break;
      }
    }

    /// <summary>
    /// A ramp step has no enabled entry, only the control channel and the channel-specific rate.
    /// </summary>
    private static void AddMonotonicRampParameters(CommonComponents.General.ScalarBucket procedureStepScalars, IParameterInformationList parameters, string procedureStepType)
    {
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ControlChannel], procedureStepType));

      // This throws InvalidOperationException if the step has no control channel scalar.
      var isDisp = CheckIfStepControlsDisplacement(procedureStepScalars);
      var rateId = GetRateId(isDisp);
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[rateId], procedureStepType));
    }

    /// <summary>
    /// A precycle step lists the enabled flag and channel, then both channel-specific levels, then
    /// frequency and cycle count.
    /// </summary>
    private static void AddMonotonicPrecycleParameters(CommonComponents.General.ScalarBucket procedureStepScalars, IParameterInformationList parameters, string procedureStepType)
    {
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.MonotonicStepEnabled], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ControlChannel], procedureStepType));

      var isDisp = CheckIfStepControlsDisplacement(procedureStepScalars);
      var level1Id = GetLevel1Id(isDisp);
      var level2Id = GetLevel2Id(isDisp);
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[level1Id], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[level2Id], procedureStepType));

      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ApexFrequency], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ApexCycles], procedureStepType));
    }

    /// <summary>
    /// A soak step never reads the control channel, so it cannot fail on a missing channel scalar.
    /// </summary>
    private static void AddMonotonicSoakParameters(CommonComponents.General.ScalarBucket procedureStepScalars, IParameterInformationList parameters, string procedureStepType)
    {
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.MonotonicStepEnabled], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.MonotonicTemperatureSoakSetPoint], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.MonotonicTemperatureSoakDwell], procedureStepType));
    }

    /// <summary>
    /// A preload step lists the enabled flag and channel, then the preload value and rate. Both ids
    /// are picked by the same displacement test.
    /// </summary>
    private static void AddMonotonicPreloadParameters(CommonComponents.General.ScalarBucket procedureStepScalars, IParameterInformationList parameters, string procedureStepType)
    {
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.MonotonicStepEnabled], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ControlChannel], procedureStepType));

      var isDisp = CheckIfStepControlsDisplacement(procedureStepScalars);
      var preloadId = GetMonotonicPreloadId(isDisp);
      var rateId = GetRateId(isDisp);
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[preloadId], procedureStepType));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[rateId], procedureStepType));
    }

    /// <summary>
    /// A cyclic step reads the same scalars as a precycle step, except that wave type replaces the
    /// enabled flag. Because no step type is passed, its names carry no prefix.
    /// </summary>
    private static void AddCyclicStepParameters(IParameterInformationList parameters, CommonComponents.General.ScalarBucket procedureStepScalars)
    {
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.WaveformDataWaveType]));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ControlChannel]));

      var isDisp = CheckIfStepControlsDisplacement(procedureStepScalars);
      var level1Id = GetLevel1Id(isDisp);
      var level2Id = GetLevel2Id(isDisp);
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[level1Id]));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[level2Id]));

      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ApexFrequency]));
      parameters.Add(GetParameterInformationFromScalar(procedureStepScalars[ElectroForceScalarIds.ApexCycles]));
    }

    /// <summary>
    /// The result is the default ParameterInformation in three cases: the scalar id has no
    /// definition, the definition's variable id is Guid.Empty, or the variables handler returns no
    /// variable. Otherwise the name is the variable's current name, with stepType and a space in
    /// front when stepType is given.
    /// </summary>
    private static ParameterInformation GetParameterInformationFromScalar(CommonComponents.General.Scalar scalar, string stepType = null)
    {
      var preferences = ApplicationHelper.VariablePreferences;
      var scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);
      if (scalarDefinition != null)
      {
        CommonComponents.Variables.IVariableDisplay variable = null;
        var variableId = scalarDefinition.VariableId;
        if (variableId != Guid.Empty)
          variable = ApplicationHelper.VariablesHandler.GetVariable(variableId);
        if (variable != null)
        {
          var name = variable.GetCurrentName(preferences);
          if (stepType != null)
            name = stepType + " " + name;

          // The scalar's IsNumeric flag decides the format. Numeric scalars get a value with
          // units, and other scalars use their raw string.
          return scalar.IsNumeric
            ? GetParameterInformationNumeric(variable, scalar, preferences, name)
            : GetParameterInformationString(name, scalar);
        }
      }

      return default;
    }

    private static ParameterInformation GetParameterInformationString(string name, CommonComponents.General.Scalar scalar)
    {
      return ParameterInformation.CreateString(
        scalar.GetString(),
        dataExportField: CalroVex.Common.DataExportSchema.Procedure.ProcedureField,
        name: name,
        id: scalar.Id,
        exportMode: ParameterInformationExportMode.TextAndReport);
    }

    /// <summary>
    /// The value is formatted by the variable under the current preferences, and its current units
    /// are appended. For example, value "12.5" with units "N" gives "12.5 N".
    /// </summary>
    private static ParameterInformation GetParameterInformationNumeric(CommonComponents.Variables.IVariableDisplay variable, CommonComponents.General.Scalar scalar, CommonComponents.Variables.IVariablePreferences preferences, string name)
    {
      var value = variable.Format(scalar.GetDouble(), preferences);
      var units = variable.GetCurrentUnits(preferences);
      // With null or empty units the formatted value stands alone, so no trailing space is added.
      var valueWithUnits = string.IsNullOrEmpty(units) ? value : value + " " + units;

      return ParameterInformation.CreateString(
        valueWithUnits,
        dataExportField: CalroVex.Common.DataExportSchema.Procedure.ProcedureField,
        name: name,
        id: scalar.Id,
        exportMode: ParameterInformationExportMode.TextAndReport);
    }

    /// <summary>
    /// The scalar is required. Its absence raises InvalidOperationException instead of returning a
    /// fallback channel.
    /// </summary>
    private static ControlChannelType ProcedureStepControlChannel(CommonComponents.General.ScalarBucket procedureStepScalars, Guid scalarId)
    {
      if (!procedureStepScalars.TryGetScalar(scalarId, out var scalar))
        throw new InvalidOperationException("LS1 procedure step should contain ControlChannel but doesn't.");

      return (ControlChannelType)scalar.GetInt();
    }

    internal static bool CheckIfStepControlsDisplacement(CommonComponents.General.ScalarBucket procedureStepScalars)
    {
      var val = ProcedureStepControlChannel(procedureStepScalars, ElectroForceScalarIds.ControlChannel);
      // Any channel value other than Disp counts as not displacement, so the Load variants are
      // chosen by the id getters below.
      return val == ControlChannelType.Disp;
    }

    /// <summary>
    /// This and the three getters below take the result of CheckIfStepControlsDisplacement. Each
    /// maps true to the displacement variant of a scalar id and false to the load variant.
    /// </summary>
    internal static Guid GetRateId(bool isDisp)
    {
      return isDisp ? ElectroForceScalarIds.ApexRateWhenChannelIsDisp : ElectroForceScalarIds.ApexRateWhenChannelIsLoad;
    }

    internal static Guid GetLevel1Id(bool isDisp)
    {
      return isDisp ? ElectroForceScalarIds.ApexLevel1WhenChannelIsDisp : ElectroForceScalarIds.ApexLevel1WhenChannelIsLoad;
    }

    internal static Guid GetLevel2Id(bool isDisp)
    {
      return isDisp ? ElectroForceScalarIds.ApexLevel2WhenChannelIsDisp : ElectroForceScalarIds.ApexLevel2WhenChannelIsLoad;
    }

    internal static Guid GetMonotonicPreloadId(bool isDisp)
    {
      return isDisp ? ElectroForceScalarIds.MonotonicPreloadValueWhenChannelIsDisp : ElectroForceScalarIds.MonotonicPreloadValueWhenChannelIsLoad;
    }
  }
}
