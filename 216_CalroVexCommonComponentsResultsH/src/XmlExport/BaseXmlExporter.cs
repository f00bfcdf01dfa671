/*
 * Builds XML export datasets from a loaded results file, giving derived exporters shared helpers
 * that fill the sample, source and equipment parts of either the IUPAC or the TA dataset shape.
 * The caller sets Results, Instrument, Options and ZonesToExport before calling CreateDataset, and
 * several helpers return null or a default when Results is unset. Scalar values are formatted or
 * converted through the variable found in VariablesManager and the running app's variable
 * preferences, with a fallback when either is unavailable. Derived classes supply the dataset
 * itself, the IUPAC variable list and instrument details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

// ReSharper disable once CheckNamespace
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
	public abstract class BaseXmlExporter : IResultsXmlExporter
	{
		#region Properties

		public ResultsFile Results
		{
			get; set;
		}

		public IInstrument Instrument
		{
			get; set;
		}

		public Options Options
		{
			get; set;
		}

		/// <summary>
		///	The key of the dictionary is the rampNumber
		///	The value of the dictionary is the list of Zone which we
		///	want to export
		/// </summary>
		public Dictionary<int, List<Guid>> ZonesToExport
		{
			get; set;
		}

		public string Schema { get; protected set; }

		public bool IncludeHiddenValues { get; set; }

		public string CompanyName
		{
			get
			{
				// Reads the company-name scalar from the results' pool on each access; the source
				// builders use it as the laboratory.
				return Results.ScalarPool[ScalarIds.CompanyName].GetString();
			}
		}

		#endregion

		#region Methods

		public static bool IsIUPACSchema(string schema)
		{
			// Case-insensitive substring test done by upper-casing, so "iupac-v3" gives true; a
			// null schema throws.
			return schema.ToUpper().Contains("IUPAC");
		}

		public virtual string GetStyleSheetName(string schema)
		{
			// Any schema that does not contain IUPAC gets the TAThermal1 stylesheet.
			return IsIUPACSchema(schema) ? "IUPAC2html.xsl" : "TAThermal1html.xsl";
		}

		/// <summary>
		/// Returns true if the specified schema handler knows how to export this data.
		/// </summary>
		public virtual bool CanExport(string schema, ProcedureType procedureType, int rampType)
		{
			// The base accepts every schema, procedure and ramp type; overrides can narrow this.
			return true;
		}

		/// <summary>
		/// Must be overloaded to fill in the 'sampleField'
		/// </summary>
		public virtual IUPAC_DatasetSample CreateIupacSample()
		{
			IUPAC_DatasetSample sample = null;

			// Returns null when Results or its sample is missing, so callers must cope with an
			// absent sample section.
			if (Results != null && Results.Sample != null)
			{
				sample = new IUPAC_DatasetSample
				{
					SampleName = Results.Sample.Name,
					SampleHistory = string.Empty,
					SampleComment = Results.Sample.Notes
				};
			}

			return sample;
		}

		public virtual TA_DatasetSample CreateTaSample()
		{
			TA_DatasetSample sample = null;

			if (Results != null && Results.Sample != null)
			{
				sample = new TA_DatasetSample
				{
					SampleName = Results.Sample.Name,
					SampleHistory = string.Empty,
					SampleComment = Results.Sample.Notes
				};
			}

			return sample;
		}

		public ProcedureType GetProcedureAndRampType(out int rampType)
		{
			var procedureType = ProcedureType.None;
			rampType = 0;

			if (Results != null)
			{
				// Takes the first entry, in index order, whose procedure type is not None, along
				// with its ramp type; entries [None, X with ramp 2, Y with ramp 5] give X and 2.
				// With no such entry, or no Results, the result is None and 0.
				for (var i = 0; i < Results.Count; i++)
				{
					if (Results[i].ProcedureType != ProcedureType.None)
					{
						procedureType = Results[i].ProcedureType;
						rampType = Results[i].RampType;
						break;
					}
				}
			}

			return procedureType;
		}

		//To return the scalar value formatted following the values in Preferences
		protected static string FormatScalarValue(ScalarPool scalarPool, Guid scalarId, Guid variableId)
		{
			string value = null;

			// Yields null when the scalar is absent, the variable is not found or the app is not
			// an IVariablesApp; otherwise the value is formatted with the user's variable
			// preferences.
			if (scalarPool.ContainsScalar(scalarId))
			{
				double scalarValue = scalarPool[scalarId].GetDouble();
				IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);

				if (variable != null)
				{
					IVariablesApp app = MainApp.App as IVariablesApp;

					if (app != null)
					{
						IVariablesHandler variablesHandler = app.VariablesHandler;
						IVariablePreferences variablePreferences = variablesHandler.VariablePreferences;
						value = variable.Format(scalarValue, variablePreferences);
					}
				}
			}

			return value;
		}

		//To return a double value following the values in Preferences
		protected static double ConvertValueToDisplay(double value, Guid variableId)
		{
			// Same lookup as FormatScalarValue, but any failed step returns the input value
			// unchanged.
			IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);

			if (variable != null)
			{
				IVariablesApp app = MainApp.App as IVariablesApp;

				if (app != null)
				{
					IVariablesHandler variablesHandler = app.VariablesHandler;
					IVariablePreferences variablePreferences = variablesHandler.VariablePreferences;
					return variable.ConvertToDisplay(value, variablePreferences);
				}
			}

			return value;
		}

		protected virtual IUPAC_DatasetSource CreateIupacSource()
		{
			IUPAC_DatasetSource source = null;

			if (Results != null)
			{
				source = new IUPAC_DatasetSource();

				if (Results.ScalarPool != null)
				{
					// GetRunDate reads the pool's main bucket, which is why the pool is checked
					// first.
					source.SourceDate = GetRunDate();
				}

				if (Results.Sample != null)
				{
					source.SourceOperator = Results.Sample.Operator;
				}

				source.SourceLaboratory = CompanyName;
			}

			return source;
		}

		protected virtual TA_DatasetSource CreateTaSource()
		{
			TA_DatasetSource source = null;

			if (Results != null)
			{
				source = new TA_DatasetSource
				{
					SourceLaboratory = CompanyName
				};

				if (Results.ScalarPool != null)
				{
					source.SourceDate = GetRunDate();
					// The TA source carries date and time as separate fields, and both get the
					// same DateTime.
					source.SourceTime = source.SourceDate;
				}

				if (Results.Sample != null)
				{
					source.SourceOperator = Results.Sample.Operator;
					source.SourceProject = Results.Sample.Project;
				}

				if (Results.Doc != null)
				{
					source.RawDataFile = Results.Doc.FileName;
				}
			}

			return source;
		}

		protected string MakeEquipmentName()
		{
			// Prefers the name stored with the results; otherwise builds one from the instrument
			// type, which needs Instrument to be set.
			if (Results.HasInstrumentName)
			{
				return Results.InstrumentName;
			}

			return "CalroVex " + Instrument.InstrumentTypeName;
		}

		protected DateTime GetRunDate()
		{
			var runDateTime = DateTime.MinValue;

			if (Results != null)
			{
				// The run date is read only when its scalar exists; otherwise DateTime.MinValue is
				// returned.
				if (Results.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
				{
					runDateTime = Results.RunDateTime;
				}
			}

			return runDateTime;
		}

		#endregion
		#region Abstract Methods
		/// <summary>
		/// Derived exporters build the dataset object for the given schema and supply the
		/// instrument-specific values below.
		/// </summary>
		public abstract object CreateDataset(string schema);
		public abstract List<VariableExportDefinition> GetIUPACVariables(ProcedureType procedureType);
		protected abstract string GetSerialNumber();
		protected abstract string GetSoftwareVersion();
		protected abstract string GetEnvironmentalController();
		#endregion
	}
}
