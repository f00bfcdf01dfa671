/*
 * Two helpers for results tabs that keep per-procedure settings files: one decides whether a
 * results zone allows such settings, the other builds the file path. The path's directory depends
 * on the zone's instrument, and a third helper returns a shared settings directory for all
 * instruments, creating it if it does not exist.
 */
using System;
using System.IO;

using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.UI;
using CalroVex.CommonComponents.General;
using CalroVex.Common;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.DocTabs
{
    /// <include file='xmldoc.xml' path='doc/member[@name="T:ResultsTabBase"]/*'/>
    public class ResultsTabBase : DocTabBase
    {
        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsTabBase.#ctor(CalroVex.Utils.IAppDoc,CalroVex.Utils.IAppViewSettings)"]/*'/>
        public ResultsTabBase(IAppDoc document, IAppViewSettings settings)
           : base(document, settings)
        { }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsTabBase.#ctor"]/*'/>
        protected ResultsTabBase()
        { }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsTabBase.CanStoreDataProcedureSettings(CalroVex.CommonComponents.ResultsHandler.IResultsZone)"]/*'/>
        public static bool CanStoreDataProcedureSettings(IResultsZone resultsZone)
        {
            // A null zone gives false. Otherwise only procedure types at or after SinglePulse in
            // the enum's order qualify.
            return resultsZone != null && resultsZone.ProcedureType >= ProcedureType.SinglePulse;
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsTabBase.GetDataProcedureSettingsFileName(CalroVex.CommonComponents.ResultsHandler.IResultsZone,System.String,System.String)"]/*'/>
        protected static string GetDataProcedureSettingsFileName(IResultsZone resultsZone, string tabName, string fileExtension)
        {
            CheckParameter.ForNull(resultsZone, null);

            var procedureType = resultsZone.ProcedureType;
            var rampType = resultsZone.RampType;
            // For example, tab "Plot", a procedure type whose value is 3, ramp type Linear and
            // ".xml" give "Plot-3-Linear.xml". The procedure type is written as its number and the
            // ramp type as its text.
            var settingsFileName = String.Format("{0}-{1}-{2}{3}", tabName, (int)procedureType, rampType, fileExtension);

            // A zone with no file or no document falls back to the general instrument-specific
            // settings directory.
            if (resultsZone.File != null && resultsZone.File.Doc != null)
            {
                // Instrument type names containing "HP-TGA" get their directory from the type
                // name, while all others use the document's Instrument.
                if(resultsZone.File.InstrumentTypeName.Contains("HP-TGA"))
				{
					return Path.Combine(
	                    EuphylliaAppWrap.Instance.GetUserSettingsDirectory(resultsZone.File.InstrumentTypeName),
	                    settingsFileName);
				}
				
				return Path.Combine(
                    EuphylliaAppWrap.Instance.GetUserSettingsDirectory(resultsZone.File.Doc.Instrument),
                    settingsFileName);
				
            }

            return Path.Combine(EuphylliaAppWrap.Instance.UserSettingsInstrumentSpecificDirectory, settingsFileName);
        }

        /// <include file='xmldoc.xml' path='doc/member[@name="M:ResultsTabBase.GetSettingsDirectoryAllInstruments"]/*'/>
        protected static string GetSettingsDirectoryAllInstruments()
        {
            string settingsDirectory = EuphylliaAppWrap.Instance.UserSettingsAllInstrumentsDirectory;
            // The directory is created on first use, so callers can write into the returned path
            // right away.
            if (!Directory.Exists(settingsDirectory))
                Directory.CreateDirectory(settingsDirectory);

            return settingsDirectory;
        }
    }
}
