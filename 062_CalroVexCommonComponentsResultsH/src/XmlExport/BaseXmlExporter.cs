/*
 * Serves as the abstract base for exporters that turn a results file into schema-bound XML dataset
 * objects. Callers assign Results, Instrument and the other properties before use; the helpers
 * then read sample, source, run date and company name from Results, returning null or default
 * values where parts are absent. The schema text decides between IUPAC and TA output, and
 * subclasses supply the dataset itself plus the serial number, software version and controller
 * text. Value formatting relies on the shared VariablesManager and the application's variable
 * preferences.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using Options = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Options;

namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// Base xml Exporter class.
    /// </summary>
    public abstract class BaseXmlExporter : IResultsXmlExporter
    {
        /// <summary>
        /// Matches case-insensitively anywhere in the string, so "my-iupac-v3" counts; a null
        /// schema throws before any comparison.
        /// </summary>
        public static bool IsIUPACSchema( string schema )
        {
            return schema.ToUpperInvariant().Contains( "IUPAC" );
        }

        public virtual string GetStyleSheetName(string schema)
        {
            // Any schema without the IUPAC marker gets the TA stylesheet.
            return IsIUPACSchema( schema ) ? "IUPAC2html.xsl" : "TAThermal1html.xsl";
        }

        /// <summary>
        /// Accepts every schema, procedure and ramp combination; it is virtual so subclasses can
        /// narrow it.
        /// </summary>
        public virtual bool CanExport(string schema, ProcedureType procedureType, int rampType)
        {
            return true;
        }

        /// <summary>
        /// Like CreateTaSample, this returns null when Results or Results.Sample is null.
        /// </summary>
        public virtual IUPAC_DatasetSample CreateIupacSample()
        {
            IUPAC_DatasetSample iupacSample = null;
            if (Results != null &&
                Results.Sample != null)
            {
                iupacSample = new IUPAC_DatasetSample
                              {
                                  SampleName = Results.Sample.Name,
                                  SampleHistory = string.Empty,
                                  SampleComment = Results.Sample.Notes
                              };
            }

            return iupacSample;
        }

        /// <summary>
        /// Mirrors CreateIupacSample: it copies the sample name and notes and always sets an empty
        /// history.
        /// </summary>
        public virtual TA_DatasetSample CreateTaSample()
        {
            TA_DatasetSample taSample = null;
            if (Results != null &&
                Results.Sample != null)
            {
                taSample = new TA_DatasetSample
                           {
                               SampleName = Results.Sample.Name,
                               SampleHistory = string.Empty,
                               SampleComment = Results.Sample.Notes
                           };
            }

            return taSample;
        }

        /// <summary>
        /// Scans zones in index order and stops at the first whose procedure is not None, also
        /// returning that zone's ramp type; for zones [None, A, B] it yields A. With no Results, or
        /// only None zones, it returns None and ramp type 0.
        /// </summary>
        public ProcedureType GetProcedureAndRampType(out int rampType)
        {
            ProcedureType procedureType = ProcedureType.None;
            rampType = 0;
            if (Results != null)
            {
                // find the first non None procedure. We only use one type per dataset
                for (int iZone = 0; iZone < Results.Count; iZone++)
                {
                    if (Results[iZone].ProcedureType != ProcedureType.None)
                    {
                        procedureType = Results[iZone].ProcedureType;
                        rampType = Results[iZone].RampType;
                        break;
                    }
                }
            }

            return procedureType;
        }

        /// <summary>
        /// Returns null unless the scalar exists, the variable is registered and the app implements
        /// IVariablesApp. The value is looked up by scalarId but formatted by the rules of
        /// variableId, so the two ids may differ.
        /// </summary>
        protected static string FormatScalarValue(ScalarPool scalarPool, System.Guid scalarId, System.Guid variableId)
        {
            string retVal = null;
            if (scalarPool.ContainsScalar(scalarId))
            {
                double value = scalarPool[scalarId].GetDouble();
                IVariableDisplay variable =
                    VariablesManager.Instance.FindVariable(variableId);
                if (variable != null)
                {
                    var app = MainApp.App as IVariablesApp;
                    if (app != null)
                    {
                        IVariablesHandler varHandler = app.VariablesHandler;
                        IVariablePreferences varPrefs = varHandler.VariablePreferences;
                        retVal = variable.Format(value, varPrefs, null, false, 0, false);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Falls back to the unchanged input when the variable or the variables app is missing, so
        /// callers cannot tell a converted value from a raw one.
        /// </summary>
        protected static double ConvertValueToDisplay(double value, System.Guid variableId)
        {
            IVariableDisplay variable =
                VariablesManager.Instance.FindVariable(variableId);
            if (variable != null)
            {
                var app = MainApp.App as IVariablesApp;
                if (app != null)
                {
                    IVariablesHandler varHandler = app.VariablesHandler;
                    IVariablePreferences varPrefs = varHandler.VariablePreferences;
                    return variable.ConvertToDisplay(value, varPrefs, null);
                }
            }
            return value;
        }

        /// <summary>
        /// Returns null only when Results is null; otherwise the date and operator stay unset when
        /// their sources are missing, and the laboratory is always filled from CompanyName.
        /// </summary>
        protected virtual IUPAC_DatasetSource CreateIupacSource()
        {
            IUPAC_DatasetSource iupacSource = null;
            if (Results != null)
            {
                iupacSource = new IUPAC_DatasetSource();
                if (Results.ScalarPool != null)
                {
                    iupacSource.SourceDate = GetRunDate();
                }
                if (Results.Sample != null)
                {
                    iupacSource.SourceOperator = Results.Sample.Operator;
                }

                iupacSource.SourceLaboratory = CompanyName;
            }

            return iupacSource;
        }

        protected virtual TA_DatasetSource CreateTaSource()
        {
            TA_DatasetSource taSource = null;
            if (Results != null)
            {
                taSource = new TA_DatasetSource
                           {
                               SourceLaboratory = CompanyName
                           };
                if (Results.ScalarPool != null)
                {
                    taSource.SourceDate = GetRunDate();
                    // Both fields receive the same run DateTime value.
                    taSource.SourceTime = taSource.SourceDate;
                }
                if (Results.Sample != null)
                {
                    taSource.SourceOperator = Results.Sample.Operator;
                    taSource.SourceProject = Results.Sample.Project;
                }
                // The raw data file name is set only when a document is attached.
                if (Results.Doc != null)
                {
                    taSource.RawDataFile = Results.Doc.FileName;
                }
            }

            return taSource;
        }




        /// <summary>
        /// Reads straight from the results scalar pool, so Results must be set before this is used.
        /// </summary>
        public string CompanyName
        {
            get { return Results.ScalarPool[ScalarIds.CompanyName].GetString(); }
        }

        public IResultsFile Results
        {
            get;
            set;
        }

        public IInstrument Instrument
        {
            get;
            set;
        }

        public Options Options
        {
            get;
            set;
        }

        public Dictionary<int, List<System.Guid>> ZonesToExport
        {
            get;
            set;
        }

        /// <summary>
        /// Only subclasses assign the schema.
        /// </summary>
        public string Schema
        {
            get;
            protected set;
        }

        public bool IncludeHiddenValues
        {
            get;
            set;
        }






        /// <summary>
        /// Prefers the stored instrument name; otherwise it prefixes the instrument type name,
        /// which requires Instrument to be set.
        /// </summary>
        protected string MakeEquipmentName()
        {
            if (Results.HasInstrumentName)
            {
                return Results.InstrumentName;
            }
            else
            {
                return "CalroVex " + Instrument.InstrumentTypeName;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when Results is missing or its main bucket lacks the run date
        /// scalar, instead of reading Results.RunDateTime unconditionally.
        /// </summary>
        protected System.DateTime GetRunDate()
        {
            System.DateTime runDate = System.DateTime.MinValue;
            if (Results != null)
            {
                if (Results.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
                {
                    runDate = Results.RunDateTime;
                }
            }
            return runDate;
        }

        /// <summary>
        /// Subclasses build the complete dataset object for the given schema.
        /// </summary>
        public abstract object CreateDataset(string schema);

        public abstract List<VariableExportDefinition> GetIUPACVariables(ProcedureType procedureType);

        /// <summary>
        /// Subclasses supply these strings; this class does not call them itself.
        /// </summary>
        protected abstract string GetSerialNumber();

        protected abstract string GetSoftwareVersion();

        protected abstract string GetEnvironmentalController();
    }
}
