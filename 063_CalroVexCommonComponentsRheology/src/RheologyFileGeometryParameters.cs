/*
 * Builds export parameter lists for a geometry's scalar pool. Visibility of each scalar is
 * filtered through optional-parameter rules. GetGeometryParameters writes a standard section and
 * an extended section, while GetNumericGeometryDimensionParameters writes only the requested
 * dimensions with no optional rules. Both go through AddScalars, which checks that the pool holds
 * the scalar and that CheckOptionalParameter allows it, then calls the base AddScalar with the
 * dimension's export field and override name.
 */
namespace CalroVex.CommonComponents.RheologyGeneral
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using CalroVex.Common.General.DataExport;
  using CalroVex.Common.RenmeDor;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using CalroVex.CommonComponents.RheologyGeneral.Geometries;
  using CalroVex.CommonComponents.RheologyGeneral.Properties;
  using CalroVex.CommonComponents.Variables;
  using CalroVex.Utils;
  using Keywords2 = Immutable2.Keyword;
  using ScalarIds = CalroVex.CommonComponents.General.ScalarIds;
  using VariablesDataExportFactory = Common.Variables.DataExport.ParameterInformationFromScalarFactory;

  public class RheologyFileGeometryParameters : FileParametersBase
  {
    /// <summary>
    /// A null scalar pool gives an empty list. Otherwise the standard section holds name,
    /// dimensions and notes in that order, and the extended section holds the helper's constants
    /// for the geometry type followed by any additional constants. Both sections share one
    /// optional-parameter list.
    /// </summary>
    public IParameterInformationList GetGeometryParameters(
      ScalarPool geometryScalars,
      GeometryType geometryType,
      List<GeometryDimensionInformation> dimensionScalars,
      List<OptionalParameter> additionalOptionalParameters,
      List<GeometryDimensionInformation> additionalConstants,
      IGeometryParametersHelperBase geometryParametersHelper,
      ParameterInformationExportMode exportModes,
      IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
    {
      // The export modes given here travel with the list. A null pool returns this list empty.
      var rheologyParameters = new RheologyParameterInformationList(exportModes);

      if (geometryScalars != null)
      {
        // All pool reads, including the show-flag checks, happen inside one transaction scope that
        // is disposed when the block ends.
        using (Transaction.On(geometryScalars))
        {
          rheologyParameters.AppendSection(Resources.StandardSection);

          this.AddStringScalar(
            geometryScalars[ScalarIds.Name],
            rheologyParameters,
            Common.DataExportSchema.Geometry.Name);

          // The merged list is built once and used for the dimensions, the helper constants and
          // the additional constants.
          var optionalParameters = GetOptional(additionalOptionalParameters, geometryParametersHelper);

          this.AddScalars(geometryScalars, dimensionScalars, rheologyParameters, optionalParameters);

          this.AddStringScalar(
            geometryScalars[ScalarIds.Notes],
            rheologyParameters,
            Common.DataExportSchema.Geometry.Notes);

          rheologyParameters.AppendSection(Resources.ExtendedSection);

          // Constants come from the helper for this geometry type, and
          // GeometryParametersHelperBase returns none.
          this.AddScalars(
            geometryScalars,
            geometryParametersHelper.GetConstants(geometryType),
            rheologyParameters,
            optionalParameters);

          // Additional constants are optional and are appended after the helper's constants.
          if (additionalConstants != null)
          {
            this.AddScalars(geometryScalars, additionalConstants, rheologyParameters, optionalParameters);
          }
        }
      }

      return rheologyParameters.List;
    }

    public IParameterInformationList GetNumericGeometryDimensionParameters(
      ScalarPool geometryScalars,
      List<GeometryDimensionInformation> toInclude,
      ParameterInformationExportMode exportModes)
    {
      var rheologyParameters = new RheologyParameterInformationList(exportModes);

      if (geometryScalars != null)
      {
        using (Transaction.On(geometryScalars))
        {
          var sm = ScalarManager2.Instance;

          // An empty optional list makes CheckOptionalParameter return true for every scalar, so
          // each listed dimension the pool holds is added.
          this.AddScalars(geometryScalars, toInclude, rheologyParameters, new List<OptionalParameter>());
        }
      }

      return rheologyParameters.List;
    }

    /// <summary>
    /// The helper's optional parameters are copied, then each additional entry replaces the first
    /// helper entry with the same ParameterId, or is simply appended. additionalOptionalParameters
    /// must not be null, because it is enumerated directly.
    /// </summary>
    private static List<OptionalParameter> GetOptional(IEnumerable<OptionalParameter> additionalOptionalParameters, IGeometryParametersHelperBase geometryParametersHelper)
    {
      var optionalParameters = new List<OptionalParameter>(geometryParametersHelper.OptionalParameters);

      foreach (var additionalOptionalParameter in additionalOptionalParameters)
      {
        for (int indx = 0; indx < optionalParameters.Count; indx++)
        {
          var testEntry = optionalParameters[indx];
          if (testEntry.ParameterId == additionalOptionalParameter.ParameterId)
          {
            optionalParameters.RemoveAt(indx);
            break;
          }
        }

        // The removed entry's replacement goes to the end of the list rather than into its old
        // position.
        optionalParameters.Add(additionalOptionalParameter);
      }

      return optionalParameters;
    }

    private void AddScalars(
      ScalarPool geometryScalars,
      List<GeometryDimensionInformation> dimensionScalars,
      RheologyParameterInformationList parameters,
      List<OptionalParameter> optionalParameters)
    {
      // Dimensions missing from the pool are skipped silently, and the list order sets the export
      // order.
      foreach (var dimensionScalar in dimensionScalars)
      {
        if (geometryScalars.ContainsScalar(dimensionScalar.ScalarId))
        {
          var scalar = geometryScalars[dimensionScalar.ScalarId];

          var show = this.CheckOptionalParameter(scalar.Id, geometryScalars, optionalParameters);

          if (show)
          {
            this.AddScalar(scalar, parameters, dimensionScalar.DataExportField, dimensionScalar.OverriddenName);
          }
        }
      }
    }

    /// <summary>
    /// Defaults to visible. Every entry whose ParameterId matches is evaluated and overwrites the
    /// result, so the last matching entry with a show scalar in the pool decides.
    /// </summary>
    private bool CheckOptionalParameter(Guid id, ScalarPool scalarPool, IEnumerable<OptionalParameter> optionalParameters)
    {
      bool retVal = true;

      foreach (var optionalParameter in optionalParameters)
      {
        if (optionalParameter.ParameterId == id)
        {
          // If the first show scalar is absent from the pool, this entry leaves the result
          // unchanged. The second condition is only checked when the first passes and
          // ShowParameterId2 is set.
          if (scalarPool.ContainsScalar(optionalParameter.ShowParameterId))
          {
            retVal = CheckOptionalParameter(optionalParameter.ShowParameter1, scalarPool);

            if (retVal && optionalParameter.ShowParameterId2 != Guid.Empty)
            {
              retVal = CheckOptionalParameter(optionalParameter.ShowParameter2, scalarPool);
            }
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Order of tests: numeric values first, then bit mask, then a plain boolean with optional
    /// inversion. A show scalar missing from the pool means visible.
    /// </summary>
    private bool CheckOptionalParameter(OptionalParameterShow parameterShow, ScalarPool scalarPool)
    {
      bool retVal = true;

      if (scalarPool.ContainsScalar(parameterShow.ShowParameterId))
      {
        if (parameterShow.IsNumeric)
        {
          // With IsNumeric and a null ValuesToCheck, the parameter stays visible whatever the
          // value is.
          int value = ((SuperValue)scalarPool[parameterShow.ShowParameterId]).GetInt();
          if (parameterShow.ValuesToCheck != null)
          {
            retVal = parameterShow.ValuesToCheck.Contains(value);
          }
        }
        else if (parameterShow.UseMask)
        {
          int test = ((SuperValue)scalarPool[parameterShow.ShowParameterId]).GetInt();

          // The scalar's integer is used as a bit index. For example, 3 gives mask 8, and
          // MaskValue 10 (binary 1010) includes bit 3, so the parameter is shown.
          int testMask = 1 << test;

          retVal = (testMask & parameterShow.MaskValue) != (uint)0;
        }
        else
        {
          // Invert applies only in this boolean branch, not to the numeric or mask checks.
          retVal = ((SuperValue)scalarPool[parameterShow.ShowParameterId]).GetBool();

          if (parameterShow.Invert)
          {
            retVal = !retVal;
          }
        }
      }

      return retVal;
    }

    protected virtual string NotesName
    {
      get
      {
        return Resources.Notes;
      }
    }

    /// <summary>
    /// Both flags default to true, and subclasses can override them.
    /// </summary>
    protected virtual bool IncludeAdvanced
    {
      get
      {
        return true;
      }
    }

    protected virtual bool IncludeSampleProperties
    {
      get
      {
        return true;
      }
    }
  }
}
