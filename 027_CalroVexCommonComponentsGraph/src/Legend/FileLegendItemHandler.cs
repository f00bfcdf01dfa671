/*
 * Ties a legend entry to a whole results file rather than to one curve. Selection and
 * curve-override calls all key on the file Guid read from the results matrix given at
 * construction. IsSelected asks the main graph on every access. Select stores whatever curve the
 * main graph returns, so Curve stays null until the first Select. Override operations use the file
 * id as the key into the shared collection, so every handler built over the same file reaches the
 * same override entry.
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
    internal class FileLegendItemHandler : ICurveLegendItemHandler, ILegendItemHandler, ISubSelection
    {
        #region Constructors
        /// <summary>
        /// Both arguments are checked for null here, so the other members can use ResultsMatrix and
        /// MainGraph without further checks.
        /// </summary>
        public FileLegendItemHandler(IGraphResultsMatrix resultsMatrix, MainGraph mainGraph)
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
        /// Read through the matrix on each access rather than captured once, so it follows the
        /// matrix's current file id.
        /// </summary>
        public Guid FileId
        {
            get { return ResultsMatrix.FileId; }
        }

        /// <summary>
        /// No constructor sets this, so it is null until Select runs.
        /// </summary>
        public GraphCurve Curve { get; private set; }

        public bool IsSelected
        {
            get { return MainGraph.IsFileSelected(ResultsMatrix); }
        }

        public void Select()
        {
            // If SelectFile returns a non-null object that is not a GraphCurve, the cast throws
            // InvalidCastException; a null return leaves Curve null.
            Curve = (GraphCurve)MainGraph.SelectFile(ResultsMatrix);
        }

        public CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
        {
            CheckParameter.ForNull(overrideCollection, "The overrideCollection must be specified");

            // Find, Add, Remove and Replace all key on FileId, so an override added through one
            // handler is found by any handler over the same file.
            return overrideCollection.Find(FileId);
        }

        public CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
        {
            CheckParameter.ForNull(overrideCollection, "The overrideCollection must be specified");

            // This might return null if can't add the file.
            return overrideCollection.Add(FileId);
        }

        public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
        {
            overrideCollection.Remove(FileId);
        }

        public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
        {
            overrideCollection.Replace(FileId, curveOverride);
        }

        /// <summary>
        /// Two file handlers match when their file ids are equal, so separate instances over the
        /// same file count as the same legend item; a handler of any other type gives false.
        /// </summary>
        public bool IsMatchingItem(ILegendItemHandler handler)
        {
            FileLegendItemHandler fileHandler = handler as FileLegendItemHandler;
            CheckParameter.ForAsFailure(handler);
            if (fileHandler != null)
            {
                return FileId == fileHandler.FileId;
            }
            return false;
        }

        /// <summary>
        /// A file entry is never a special curve, unlike a curve handler, which asks its results
        /// matrix.
        /// </summary>
        public bool IsSpecialCurve
        {
            get { return false; }
        }

        #endregion

        #region Object overrides

        [Localizable(false)]
        public override string ToString()
        {
            return "FileLegendItemHandler " + FileId.ToString();
        }

        #endregion
    }
}
