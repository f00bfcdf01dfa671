/*
 * Turns a compressed .dsc run file into a results document, and carries the Nano results type
 * through fast serialization. The constructor makes the singleton loader register the Nano scalars
 * and variables before anything uses their ids. Load reads the file as a list of steps and adds
 * one zone per step. Each zone gets five float columns per data point and a set of scalars. Load
 * then returns the new document, or null after logging any exception. Read and Write wrap the base
 * class content with this type's object id and version, each under the Key lock.
 */
using System;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using GARVANEX.DSCRun3Data;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.CommonComponents.InstrumentNano
{
    public class ResultsFileNano : ResultsFile
    {
        #region Overrides of ResultsFile
        /// <summary>
        /// Fixed at Nano for every instance, whatever instrument type the constructor was given.
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            get { return InstrumentRange.Nano; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Reading the loader's Instance forces its static field to be created, and that loads the
        /// scalar and variable definitions. EnsureLoaded itself does nothing, so the access is what
        /// guarantees the Nano ids resolve before any zone is filled.
        /// </summary>
        public ResultsFileNano(InstrumentType type)
            : base(false, false)
        {
            // Ensures the Scalars and Variables are loaded...
            NanoVariablesLoader.Instance.EnsureLoaded();
            InstrumentType = type;
        }
        #endregion

        // Load the .dsc file...
        #region Load
        public IResultsFile Load(string filename, IFastSerializationLog log)
        {
            // Load does not fill this instance. It builds a separate ResultsFileNano, always typed
            // Q5000IR, and returns that. The catch resets doc to null, so a failed load never
            // hands back a half-built document.
            IResultsFile doc = null;
            try
            {
                // Create a new results file object with Nano.
                doc = new CalroVex.CommonComponents.InstrumentNano.ResultsFileNano(InstrumentType.Q5000IR);
                // Read the .dsc file
                ExperimentList2 experiment = GARVANEX.DSCRun3Data.XMLFileIO.ReadCompressedFile(filename);
                // Scans and isotherms have separate counters, each incremented before use. Steps
                // in the order scan, iso, scan are named Scan 1, Iso 1, Scan 2.
                int scanNumber = 0, isoNumber = 0;
                // Create appropriate variables and units for the plots. 
                CommonComponents.Variables.Variable var = CommonComponents.Variables.VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
                // Preferences are used only if the running app implements IVariablesApp. Otherwise
                // vp is null and temperatures fall back to plain ToString text.
                CommonComponents.Variables.IVariablePreferences vp = (MainApp.App is IVariablesApp ? (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences : null);
                // The unit suffix is the Temperature variable's current unit when both lookups
                // succeed, otherwise the literal C. It is computed once and reused in every zone
                // name.
                string unitStr = (var != null && vp != null) ? var.GetCurrentUnits(vp) : "C";

                // Each step in the file becomes its own zone, in file order.
                foreach (StepData data in experiment)
                {
                    // Some instruments use a Program zone... We don't.
                    IResultsZone zone = doc.AddZone(ProcedureType.NanoDSC, ResultsFile.AddDefaultVariables.No, FromExperiment.True, false, false, false, false);

                    // Add Variables to the zone matrix with [] metadata
                    zone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds, CalroVex.CommonComponents.General.ValueStorageType.Float);
                    // These five columns are exactly the ones filled per point below. CellPressure
                    // is Nano-specific and comes from NanoVariableConstants; the rest come from
                    // the shared VariableConstants.
                    zone.Matrix.AddVariable(VariableConstants.Temperature, CalroVex.CommonComponents.General.ValueStorageType.Float);
                    zone.Matrix.AddVariable(VariableConstants.HeatFlow, CalroVex.CommonComponents.General.ValueStorageType.Float);
                    zone.Matrix.AddVariable(NanoVariableConstants.CellPressure, CalroVex.CommonComponents.General.ValueStorageType.Float);
                    zone.Matrix.AddVariable(VariableConstants.ZoneTimeSeconds, CalroVex.CommonComponents.General.ValueStorageType.Float);

                    int pointCount = data.Count;
                    // A step with no points still gets a zone, columns, a name and scalars.
                    // AddPoint is skipped, so its matrix has no rows.
                    if (pointCount > 0)
                    {
                        // Add points and data
                        zone.Matrix.AddPoint(pointCount);
                        for (int k = 0; k < pointCount; k++)
                        {
                            DataPoint point = data.DataPointAt(k);
                            // Zone time and experiment time both take the same point.Time, so zone
                            // time is not reset to zero at the start of each step.
                            zone.Matrix.SetValue(VariableConstants.ZoneTimeSeconds, k, point.Time, FromExperiment.True);
                            zone.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, k, point.Time, FromExperiment.True);
                            zone.Matrix.SetValue(VariableConstants.Temperature, k, point.Temp, FromExperiment.True);
                            zone.Matrix.SetValue(VariableConstants.HeatFlow, k, point.Heat, FromExperiment.True);
                            zone.Matrix.SetValue(NanoVariableConstants.CellPressure, k, point.Pressure, FromExperiment.True);
                        }
                    }

                    // Get the temperatures converted to the unit string... most likely good for C
                    string lowerTempString = (var != null && vp != null) ? var.Format(data.LowerTemp, vp) : data.LowerTemp.ToString();
                    // Formatting goes through the Temperature variable so the name shows the
                    // user's unit. An isothermal step's name uses only the lower temperature. The
                    // scalars below still receive the unformatted LowerTemp and UpperTemp values.
                    string upperTempString = (var != null && vp != null) ? var.Format(data.UpperTemp, vp) : data.UpperTemp.ToString();

                    // We want a Scan or an Iso for the zone name
                    zone.Name = data.IsScan ? String.Format("Scan {0} from {1}{2} to {3}{4}", ++scanNumber, lowerTempString, unitStr, upperTempString, unitStr) : String.Format("Iso {0} at {1}{2}", ++isoNumber, lowerTempString, unitStr);

                    // Scalars from the .dsc file...
                    zone.ScalarPool[NanoScalarIds.CellVolume].SetValue(GetValueFromStepText(data.CellVolume, 0.000001));
                    // CellVolume, set above, is parsed from text and multiplied by 0.000001: "300"
                    // becomes 0.0003, and empty or unparsable text becomes NaN. The remaining
                    // scalars are set as read from the step.
                    zone.ScalarPool[NanoScalarIds.LowerTemperature].SetValue(data.LowerTemp);
                    zone.ScalarPool[NanoScalarIds.UpperTemperature].SetValue(data.UpperTemp);
                    zone.ScalarPool[NanoScalarIds.PressureType].SetValue(data.PressureType);
                    zone.ScalarPool[ScalarIds.HeatingRate].SetValue(data.Rate);
                    zone.ScalarPool[ScalarIds.Operator].SetValue(data.UserName);
                    zone.ScalarPool[ScalarIds.Notes].SetValue(data.Comments);
                    // PSV is written only when the step marks it as used; otherwise that scalar is
                    // left as the new zone created it.
                    if (data.UsePSV)
                    {
                        zone.ScalarPool[NanoScalarIds.PSV].SetValue(data.PSV);
                    }
                }
            }
            catch (Exception error)
            {
                // Any failure, whether reading the file or filling a zone, is logged as an error
                // against the file name, and the whole document is dropped.
                log.Add(error.Message, FastSerializationLogEventType.Error, filename);
                doc = null;
            }
            return doc;
        }
        #endregion

        #region GetValueFromStepText
        /// <summary>
        /// Converts a string to a double representing a numeric value
        /// </summary>
        /// <param name="text">String to convert to a numeric value.</param>
        /// <param name="factor">Optional factor multiplied by the string converted to a double.</param>
        private double GetValueFromStepText(string text, double factor)
        {
            double result;
            // Null or empty text gives NaN without any parse attempt.
            if (string.IsNullOrEmpty(text))
            {
                result = Double.NaN;
            }
            else
            {
                // Only numbers need this... they may have trailing/leading blanks...
                if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    // Reached when invariant-culture parsing with NumberStyles.Any fails. That
                    // style accepts surrounding blanks and exponents, and the decimal separator
                    // must be a point whatever the user's locale.
                    result = Double.NaN;
                }
                // This also runs after a failed parse, where NaN times any factor stays NaN. For
                // "250" with factor 0.000001, the result is 0.00025.
                result *= factor;
            }
            return result;
        }
        #endregion

        #region CreateCalculator
        /// <summary>
        /// Takes the Key lock, rejects a null matrix through CheckParameter, and returns the
        /// generic ResultsMatrixCalculator rather than any Nano-specific calculator.
        /// </summary>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                CalroVex.CommonComponents.ResultsHandler.ResultsMatrixCalculator calculator = new CalroVex.CommonComponents.ResultsHandler.ResultsMatrixCalculator(matrix);
                return calculator;
            }
        }
        #endregion

        #region Fast-serialization
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                byte readVersion = 0;
                int readByteCount = 0;
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
                bool success = helper.PreRead(out readVersion, out readByteCount);
                // The helper is given this type's id and version, and PreRead yields the stored
                // version and byte count. Content is read only when PreRead succeeds, and PostRead
                // runs only in that case.
                if (success) { success = FastReadContent(reader, log, readVersion, readByteCount, o); helper.PostRead(); }
                helper = null;
                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // WriteObject frames the entity with this type's id and version. It calls
                // FastWriteContent back to write the body under the chosen entity id, all inside
                // the Key lock.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, FastWriteContent);
            }
        }

        /// <summary>
        /// Nano adds no fields of its own, so the body in both directions is exactly the base
        /// ResultsFile content. The stored version and byte count are not consulted here.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return (base.Read(reader, log, o));
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// ObjectTypeID for ResultsFileNanoDSC 
        /// </summary>
        private Int16 ObjectTypeId
        {
            get
            {
                // Evaluates to 12800 from ObjectTypeIds. The Nano ResultsFileFactory matches this
                // same value to construct a ResultsFileNano from a type id.
                return (Int16)(CalroVex.CommonComponents.InstrumentNano.ObjectTypeIds.ResultsFileNanoDSC);
            }
        }

        /// <summary>
        /// Version is 1...
        /// </summary>
        private byte Version
        {
            get
            {
                // Handed to both WriteObject and the read helper; FastReadContent does not branch
                // on it.
                return 1;
            }
        }
        #endregion
    }
}
