/*
 * Maps a graph legend or text scalar id to the Scalar that shows it, built from a results file.
 * GetGraphTextItem picks the source by id: some come from the file's own scalar pool, some from
 * its sample, geometry or procedure, and others are new string scalars built on each call. File
 * must be set before any call, and RunDateString is the date text used when the file's main bucket
 * has no RunDateTime. An id that matches no branch returns null, and GetGraphTextItemScalarIds
 * returns an empty list unless overridden.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
    class ResultsFileTextItemHelper
    {
        #region Properties
        public IResultsFile File
        { get; set; }
        public string RunDateString
        { get; set; }
        #endregion

        #region Public Interface Methods
        /// <summary>
        /// Creates the graph title scalar in this object
        /// </summary>
        public virtual Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar retVal = null;

            // Ids are tested in turn; one matching none of them leaves retVal null.
            if (scalarId == ScalarIds.GraphLegendInstrumentNameAndRunDate)
            {
                retVal = GetInstrumentNameAndRunDate();
            }
            else if (scalarId == ScalarIds.GraphLegendFileName)
            {
                retVal = File.ScalarPool[ScalarIds.Name];
            }
            else if (scalarId == ScalarIds.GraphTextFullFileName)
            {
                // Falls back to the short name when the file holds no full file name.
                retVal = File.ScalarPool.MainBucket.Contains(ScalarIds.FullFileName) ? File.ScalarPool[ScalarIds.FullFileName] : File.ScalarPool[ScalarIds.Name];
            }
            else if (scalarId == ScalarIds.GraphLegendOperator)
            {
                retVal = GetSampleScalar(ScalarIds.Operator);
            }
            else if (scalarId == ScalarIds.GraphLegendProject)
            {
                retVal = GetSampleScalar(ScalarIds.Project);
            }
            else if (scalarId == ScalarIds.GraphLegendGeometryName)
            {
                // A missing geometry or procedure gives an empty generic string scalar instead of
                // null.
                retVal = File.Geometry != null ? File.Geometry.NameScalar : new Scalar(ScalarIds.GenericString);
            }
            else if (scalarId == ScalarIds.GraphLegendProcedureName)
            {
                retVal = File.Procedure != null ? File.Procedure.ScalarPool[ScalarIds.Name] : new Scalar(ScalarIds.GenericString);
            }
            else if (scalarId == ScalarIds.GraphLegendSampleName)
            {
                retVal = GetSampleScalar(ScalarIds.Name);
            }
            else if (scalarId == ScalarIds.GraphLegendSampleNotes)
            {
                retVal = GetSampleScalar(ScalarIds.Notes);
            }
            else if (scalarId == ScalarIds.GraphLegendRunDate)
            {
                retVal = GetRunDate();
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentType)
            {
                // A new scalar each call, holding only the instrument type text.
                retVal = new Scalar(ScalarIds.GenericString);
                retVal.SetValue(File.InstrumentTypeName);
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentName)
            {
                retVal = GetInstrumentNameScalar();
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentId)
            {
                retVal = GetSerialNumberScalar();
            }
            return retVal;
        }

        private Scalar GetInstrumentNameAndRunDate()
        {
            Scalar scalar = new Scalar(ScalarIds.GenericString);

            String dateString = RunDateString;
            // The file's own run date, when present, overrides RunDateString.
            if(File.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
            {
                dateString = File.RunDateAndTimeString;
            }
            String value = File.InstrumentTypeName;
            // The list separator goes in only when both parts are non-empty: type "X" and date "Y"
            // give "X,Y" with a "," separator, and an empty type gives just "Y".
            if(value.Length > 0 && dateString.Length > 0)
            {
                value += System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            value += dateString;
            scalar.SetValue(value);

            return scalar;
        }
        private Scalar GetRunDate()
        {
            Scalar scalar = new Scalar(ScalarIds.GenericString);

            String dateString = RunDateString;
            if (File.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
            {
                dateString = File.RunDateAndTimeString;
            }
            scalar.SetValue(dateString);

            return scalar;
        }
        #endregion

        #region Helper Methods

        protected Scalar GetInstrumentNameScalar()
        {
            return GetFileScalar(ScalarIds.InstrumentName);
        }

        protected Scalar GetSerialNumberScalar()
        {
            return GetFileScalar(ScalarIds.InstrumentSerialNumber);
        }

        protected Scalar GetFileScalar(Guid scalarId)
        {
            // A missing scalar gives an empty generic string scalar, never null.
            Scalar retVal = File.ScalarPool.MainBucket.Contains(scalarId) ? File.ScalarPool[scalarId] : new Scalar(ScalarIds.GenericString);
            return retVal;
        }

        protected Scalar GetSampleScalar(Guid scalarId)
        {
            // Unlike GetFileScalar, the fallback is a new scalar with the requested id, used when
            // there is no sample or the sample lacks that scalar.
            Scalar retVal = File.Sample != null && File.Sample.ScalarPool.ContainsScalar(scalarId) ? File.Sample.ScalarPool[scalarId] : new Scalar(scalarId);
            return retVal;
        }

        public virtual List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            return new List<Guid>(); //Override this method to some usefulness...
        }

        #endregion
    }
}
