/*
 * Presents the legend title as a legend item, so the legend can show and edit it inline like other
 * entries. Text and colour are read live from the LegendDefinition, while an in-memory override
 * string shows edited text before it is committed. StartInlineEdit selects the title handler,
 * records the starting text and whether an override existed, then sets the override.
 * FinishInlineEdit writes the override into the legend title and CancelInlineEdit puts back the
 * earlier state; both deselect the handler. Curve-override calls reach the title handler, which
 * returns null or does nothing.
 */
using System.Drawing;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Implement just enough LegendItemBase so that LegendItems can generate
    /// a title item in the legend with the legend title.
    /// </summary>
    internal class LegendTitle : LegendItemBase
    {
        #region Constructors

        /// <summary>
        /// The same handler object is kept as TitleHandler and as ItemHandler, so Select through
        /// the base class and the deselection in FinishInlineEdit act on one instance.
        /// </summary>
        public LegendTitle(LegendDefinition legend)
        {
            CheckParameter.ForNull(legend, "The legend must be specified");
            Legend = legend;
            TitleHandler = new LegendTitleItemHandler(legend);
            ItemHandler = TitleHandler;
        }

        /// <summary>
        /// Leaves Legend, TitleHandler and ItemHandler unset, so the members that use them depend
        /// on what a derived class provides.
        /// </summary>
        protected LegendTitle()
        {
            // empty body - needed for deriving class
        }

        #endregion

        #region Public Properties

        public LegendDefinition Legend { get; private set; }

        public override string Text
        {
            get { return Legend.LegendTitle; }
        }

        public override Color CurveColor
        {
            get { return Legend.LegendTextColor; }
        }

        /// <summary>
        /// Applies an override to the legend text
        /// </summary>
        public override string OverriddenLegendText
        {
            // A null override falls back to the current legend title; an empty string still counts
            // as an override and shows as empty text.
            get { return _overriddenText ?? Text; }
        }

        /// <summary>
        /// Title does not support UseOverriddenColorTable property.
        /// Get returns false and set does nothing.
        /// </summary>
        public override bool UseOverriddenColorTable
        {
            get { return false; }
            set { }
        }

        public override bool HasTextChanged
        {
            // The comparison is case-sensitive and uses the current culture. Two nulls are equal,
            // so with no edit in progress and no override this is false. An edit started with
            // "Title" and overridden to "Title 2" gives true.
            get { return string.Compare(_textBeforeEdit, _overriddenText, false, CultureInfo.CurrentCulture) != 0; }
        }

        public override bool HasOverride
        {
            // True from StartInlineEdit until FinishInlineEdit, and after CancelInlineEdit when an
            // override existed before the edit.
            get { return _overriddenText != null; }
        }

        private LegendTitleItemHandler TitleHandler { get; set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Clearing the override first makes the new title show at once through
        /// OverriddenLegendText.
        /// </summary>
        public override void ReplaceText(string text)
        {
            _overriddenText = null;
            Legend.LegendTitle = text;
        }
        #endregion

        public override void StartInlineEdit(Color textColor, string text, LegendDefinition legend)
        {
            this.ItemHandler.Select();
            this._textBeforeEdit = text;
            // This must be read before the next line sets the override, or it would always be
            // true.
            this._textWasOverriddenBeforeEdit = (_overriddenText != null);
            this.SetOverriddenLegendTextNoUndo(text);
        }

        public override void FinishInlineEdit(int itemIndex, LegendDefinition legend)
        {
            // Commits the edited text to the legend and clears the override.
            if (_overriddenText != null)
            {
                Legend.LegendTitle = _overriddenText;
                _overriddenText = null;
            }
            _textBeforeEdit = null;
            TitleHandler.FinishInlineEdit();
        }

        public override void CancelInlineEdit(LegendDefinition legend)
        {
            // Without an earlier override, the edited text is dropped and the legend title is left
            // as it was. With one, the text passed at the start becomes both the override and the
            // legend title.
            if (!this._textWasOverriddenBeforeEdit)
            {
                this._overriddenText = null;
            }
            else
            {
                this._overriddenText = this._textBeforeEdit;
                Legend.LegendTitle = _textBeforeEdit;
            }
            TitleHandler.FinishInlineEdit();
        }

        private string _overriddenText;
        private bool _textWasOverriddenBeforeEdit = false;
        private string _textBeforeEdit;

        public override void SetOverriddenLegendTextNoUndo(string text, bool includesColorChange = false)
        {
            // Sets only the override, so what is shown changes while the legend title stays as it
            // is until FinishInlineEdit or ReplaceText.
            _overriddenText = text;
        }

    }
}
