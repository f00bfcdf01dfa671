/*
 * Maps a graph legend or text item id to a Scalar taken from the helper's ResultsFile. The source
 * can be the file's scalar pool, its sample, geometry or procedure, or its instrument type name.
 * File must be set before any lookup. Run dates come from the file's RunDateTime when its main
 * bucket holds one; otherwise the caller-supplied RunDateString is used. When a source is missing,
 * a new empty scalar is returned instead of null. Unrecognised ids return null.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    internal class ResultsFileTextItemHelper
    {
        public ResultsFile File { get; set; }
        public string RunDateString { get; set; }

        /// <summary>
        /// Used for legacy data imports where the Run DateTime may only be in on TextItem. <br/>
        /// If we don't have run DateTime we do best effort trying to find a date string in the
        /// file. For these cases, we return the date string as a "generic string". This allows
        /// the caller can get "General" collation behavior. If we have the DateTime the caller 
        /// still get General collation, but the DateTime can allow for special "date" handling.
        /// </summary>
        /// <returns></returns>
        public virtual Scalar GetGraphTextItem(Guid scalarId)
        {
            // Stays null for any id not matched below, so callers must handle a null result.
            Scalar scalar = null;

            if (scalarId == ScalarIds.GraphLegendInstrumentNameAndRunDate)
            {
                scalar = this.GetInstrumentNameAndRunDate();
            }
            else if (scalarId == ScalarIds.GraphLegendFileName)
            {
                scalar = File.ScalarPool[ScalarIds.Name];
            }
            else if (scalarId == ScalarIds.GraphTextFullFileName)
            {
                // Falls back to the short file name when no full path was stored.
                scalar = File.ScalarPool.MainBucket.Contains(ScalarIds.FullFileName) ?
                    File.ScalarPool[ScalarIds.FullFileName] : File.ScalarPool[ScalarIds.Name];
            }
            else if (scalarId == ScalarIds.GraphLegendOperator)
            {
                scalar = GetSampleScalar(ScalarIds.Operator);
            }
            else if (scalarId == ScalarIds.GraphLegendProject)
            {
                scalar = GetSampleScalar(ScalarIds.Project);
            }
            else if (scalarId == ScalarIds.GraphLegendGeometryName)
            {
                // An empty GenericString scalar stands in when the file has no geometry, so the
                // legend shows a blank rather than failing.
                scalar = File.Geometry != null ? File.Geometry.NameScalar : new Scalar(ScalarIds.GenericString);
            }
            else if (scalarId == ScalarIds.GraphLegendProcedureName)
            {
                scalar = File.Procedure != null ? File.Procedure.ScalarPool[ScalarIds.Name] : new Scalar(ScalarIds.GenericString);
            }

            else if (scalarId == ScalarIds.GraphLegendSampleName)
            {
                scalar = GetSampleScalar(ScalarIds.Name);
            }
            else if (scalarId == ScalarIds.GraphLegendSampleNotes)
            {
                scalar = GetSampleScalar(ScalarIds.Notes);
            }
            else if (scalarId == ScalarIds.GraphLegendRunDate)
            {
                scalar = this.GetRunDate();
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentType)
            {
                scalar = new Scalar(ScalarIds.GenericString);
                // Built fresh on each call, so changing it does not touch the file's own scalars.
                scalar.SetValue(File.InstrumentTypeName);
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentName)
            {
                scalar = GetInstrumentNameScalar();
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentId)
            {
                scalar = GetSerialNumberScalar();
            }

            return scalar;
        }

        private Scalar GetInstrumentNameAndRunDate()
        {
            Scalar scalar = new Scalar(ScalarIds.GenericString);
            // Must be non-null when the file has no RunDateTime, since its Length is read below.
            string dateString = this.RunDateString;

            if (File.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
            {
                // Formatted with the current culture so the legend follows the user's locale.
                dateString = File.RunDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            string legend = File.InstrumentTypeName;
            // Adds the separator only when both parts are non-empty. For example, "Type" and a
            // date give "Type" + ListSeparator + date, while an empty type name gives just the
            // date.
            if ((legend.Length > 0) && (dateString.Length > 0))
            {
                legend += System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }

            legend += dateString;
            scalar.SetValue(legend);
            return scalar;
        }
        private Scalar GetRunDate()
        {
            Scalar scalar = new Scalar(ScalarIds.GenericString);
            string dateString = this.RunDateString;

            if (File.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
            {
                dateString = File.RunDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            scalar.SetValue(dateString);
            return scalar;
        }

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
            // A missing file scalar becomes an empty GenericString scalar.
            Scalar scalar = File.ScalarPool.MainBucket.Contains(scalarId)
                ? File.ScalarPool[scalarId] : new Scalar(ScalarIds.GenericString);
            
            return scalar;
        }

        protected Scalar GetSampleScalar(Guid scalarId)
        {
            // Unlike GetFileScalar, the placeholder is created with the requested id, not
            // GenericString. A missing sample is handled the same way as a missing scalar.
            Scalar scalar = File.Sample != null && File.Sample.ScalarPool.ContainsScalar(scalarId)
                ? File.Sample.ScalarPool[scalarId] : new Scalar(scalarId);
            return scalar;
        }

        //Derived classes might need to override this method to return extra needed scalars for a specific
        //scalar.
        public virtual List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            // The base class needs no extra scalars, so it returns an empty list.
            return new List<Guid>();
        }
    }
}
