/*
 * Ties a legend entry to one zone of a results matrix. Selection and curve-override calls all key
 * on the zone Guid read from that matrix. IsSelected asks the main graph on every access. Select
 * stores the curve the main graph returns, so Curve is null until the first Select. Override calls
 * use the zone id as the key into the shared collection, so all handlers over the same zone reach
 * one override entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.Common.ResultsHandler;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Obtains and sets properties that are used to determine if the LegendItem
    /// needs to be redrown in it's current state.  Also obtains the change handler
    /// that is capable of updating the Legend.
    /// </summary>
    internal class ZoneLegendItemHandler : ICurveLegendItemHandler, ILegendItemHandler, ISubSelection
    {
        #region Constructors
        /// <summary>
        /// Both arguments are checked for null here, so the other members use ResultsMatrix and
        /// MainGraph without further checks.
        /// </summary>
        public ZoneLegendItemHandler(IGraphResultsMatrix resultsMatrix, MainGraph mainGraph)
        {
            CheckParameter.ForNull(resultsMatrix, "The matrix must be specified");
            CheckParameter.ForNull(mainGraph, "The main graph must be specified");

            ResultsMatrix = resultsMatrix;
            MainGraph = mainGraph;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The GraphResultsMatrix
        /// </summary>
        private IGraphResultsMatrix ResultsMatrix { get; set; }

        /// <summary>
        /// The MainGraph instance.
        /// </summary>
        public MainGraph MainGraph { get; private set; }

        #endregion

        #region ICurveLegendItemHandler Members

        /// <summary>
        /// Read through the matrix on each access, so it follows the matrix's current zone id.
        /// </summary>
        public Guid ZoneId
        {
            get { return ResultsMatrix.ZoneId; }
        }

        /// <summary>
        /// No constructor sets this, so it is null until Select runs.
        /// </summary>
        public GraphCurve Curve { get; private set; }

        public bool IsSelected
        {
            get { return MainGraph.IsZoneSelected(ResultsMatrix); }
        }

        public void Select()
        {
            // A non-null return that is not a GraphCurve makes the cast throw
            // InvalidCastException; a null return leaves Curve null.
            Curve = (GraphCurve)MainGraph.SelectZone(ResultsMatrix);
        }

        public CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
        {
            CheckParameter.ForNull(overrideCollection, "The overrideCollection must be specified");

            // Find, Add, Remove and Replace all key on ZoneId, so an override stored for a zone is
            // shared by every handler over that zone.
            return overrideCollection.Find(ZoneId);
        }

        public CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
        {
            CheckParameter.ForNull(overrideCollection, "The overrideCollection must be specified");

            // This might return null if can't add the zone.
            return overrideCollection.Add(ZoneId);
        }

        public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
        {
            overrideCollection.Remove(ZoneId);
        }

        public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
        {
            overrideCollection.Replace(ZoneId, curveOverride);
        }

        /// <summary>
        /// Only another zone handler can match, and equal zone ids give true even for separate
        /// instances or different matrices; any other handler type gives false.
        /// </summary>
        public bool IsMatchingItem(ILegendItemHandler handler)
        {
            ZoneLegendItemHandler zoneHandler = handler as ZoneLegendItemHandler;
            if (zoneHandler != null)
            {
                return ZoneId == zoneHandler.ZoneId;
            }
            return false;
        }

        public bool IsSpecialCurve
        {
            // A zone entry is never treated as a special curve.
            get { return false; }
        }

        #endregion

        #region Object overrides

        [Localizable(false)]
        public override string ToString()
        {
            return "ZoneLegendItemHandler " + ZoneId.ToString();
        }

        #endregion
    }
}
