using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.Common.ResultsHandler;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Obtains and sets properties that are used to determine if the LegendTitleItem
    /// needs to be redrown in it's current state.  Also obtains the change handler
    /// that is capable of updating the Title Legend Item.
    /// </summary>
    internal class LegendTitleItemHandler : ILegendItemHandler, ISubSelection
    {
        #region Constructors
        /// <summary>
        /// The legend is required, but it is only kept here; selection state lives in this handler.
        /// </summary>
        public LegendTitleItemHandler(LegendDefinition legend)
        {
            CheckParameter.ForNull(legend, "The legend must be specified");
            Legend = legend;
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// The legend definition.
        /// </summary>
        private LegendDefinition Legend { get; set; }

        #endregion

        #region ILegendItemHandler Members

        /// <summary>
        /// The title belongs to no file, so this is always Guid.Empty, and ToString shows that
        /// empty id.
        /// </summary>
        public Guid FileId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Plain local state: set by Select and cleared by FinishInlineEdit, never read from the
        /// main graph.
        /// </summary>
        public bool IsSelected { get; set; }

        public void Select()
        {
            IsSelected = true;
        }

        /// <summary>
        /// The title has no curve override. Find and add both return null, so callers must handle
        /// null.
        /// </summary>
        public CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
        {
            return null;
        }

        public CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
        {
            return null;
        }

        public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
        {
            // Doesn't support this.
        }

        public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
        {
            // Doesn't support this.
        }

        /// <summary>
        /// Matches any other title handler, whatever legend it was built for.
        /// </summary>
        public bool IsMatchingItem(ILegendItemHandler handler)
        {
            return handler is LegendTitleItemHandler;
        }

        public bool IsSpecialCurve
        {
            get { return false; }
        }

        #endregion
        
        #region Object overrides

        [Localizable(false)]
        public override string ToString()
        {
            return "LegendTitleItemHandler " + FileId.ToString();
        }

        #endregion

        /// <summary>
        /// Ends the selection that Select started when inline editing of the title began.
        /// </summary>
        public void FinishInlineEdit()
        {
            IsSelected = false;
        }
    }
}
