using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Obtains and sets properties that are used to determine if the LegendItemBase
    /// needs to be redrown in it's current state.  Also obtains the change handler
    /// that is capable of updating the Legend.
    /// </summary>
    internal class CurveLegendItemHandler : ICurveLegendItemHandler, ILegendItemHandler, ISubSelection
    {
        #region Constructors
        /// <summary>
        /// Only the main graph is required here. The curve is kept as given.
        /// </summary>
        public CurveLegendItemHandler(GraphCurve curve, MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, "The main graph must be specified");
            Curve = curve;
            MainGraph = mainGraph;
        }

        /// <summary>
        /// For derived classes. Curve and MainGraph stay null.
        /// </summary>
        protected CurveLegendItemHandler()
        {
            //Do nothing
        }
        #endregion

        #region ICurveLegendItemHandler Members

        public GraphCurve Curve { get; private set; }

        /// <summary>
        /// The MainGraph instance.
        /// </summary>
        public MainGraph MainGraph { get; private set; }

        /// <summary>
        /// Asked of the main graph on each read, so it follows selection made elsewhere.
        /// </summary>
        public bool IsSelected
        {
            get { return MainGraph.IsCurveSelected(Curve); }
        }

        public void Select()
        {
            MainGraph.SelectCurve(Curve, true);
        }

        /// <summary>
        /// Overrides here are keyed by the curve object, whereas file and zone handlers key them by
        /// id.
        /// </summary>
        public CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
        {
            CheckParameter.ForNull(overrideCollection, "The overrideCollection must be specified");

            return overrideCollection.Find(Curve);
        }

        public CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
        {
            CheckParameter.ForNull(overrideCollection, "The overrideCollection must be specified");

            return overrideCollection.Add(Curve);
        }

        public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
        {
            overrideCollection.Remove(Curve);
        }

        public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
        {
            overrideCollection.Replace(Curve, curveOverride);
        }

        /// <summary>
        /// Only another curve handler holding the same curve matches. Other handler types give
        /// false.
        /// </summary>
        public bool IsMatchingItem(ILegendItemHandler handler)
        {
            CurveLegendItemHandler curveHandler = handler as CurveLegendItemHandler;
            CheckParameter.ForAsFailure(handler);
            if (curveHandler != null)
            {
                return Curve == curveHandler.Curve;
            }
            return false;
        }

        /// <summary>
        /// Used to determine if the curve is a special curve, such as a mean variable type or
        /// comparison file type curve.
        /// </summary>
        public bool IsSpecialCurve
        {
            get
            {
                CheckParameter.ForNull(Curve.GraphResultsMatrix);
                return Curve.GraphResultsMatrix.IsSpecialCurve;
            }
        }

        #endregion

        #region Object overrides

        [Localizable(false)]
        public override string ToString()
        {
            return "CurveLegendItemHandler " + Curve.ToString();
        }

        #endregion
    }
}
