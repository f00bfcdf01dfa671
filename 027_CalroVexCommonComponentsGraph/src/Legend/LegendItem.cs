using System;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Legend
{
	//  Represents a single legend item
	public class LegendItem : LegendItemBase, IDisposable
	{
        private GraphSymbol _symbol;
        private GraphSymbol _extraSymbol; //additional symbol, so a second one can be drawn instead of a line
        private string _text;
        private readonly LineSettings _lineSettings;
		private readonly Color _curveColor;
		private bool _alreadyDisposed;

        public LegendItem(GraphSymbol symbol, GraphSymbol extraSymbol, string text, LineSettings lineSettings, Color curveColor)
        {
            // lineSettings is not checked and may be null.
            CheckParameter.ForNull(text, null);
            CheckParameter.ForNull(symbol, null);
            CheckParameter.ForNull(extraSymbol, null);
            _symbol = symbol;
            _extraSymbol = extraSymbol;
            _text = text;
            _lineSettings = lineSettings;
            _curveColor = curveColor;

            // Both symbols share the item's LineSettings instance, so changing it affects the line
            // and both symbols.
            symbol.LineSettings = lineSettings;
            extraSymbol.LineSettings = lineSettings;
        }

        /// <summary>
        /// Fields stay null here. Dispose copes with null symbols.
        /// </summary>
        protected LegendItem()
        {
        }

        //Returns the symbol to be drawn in the legend
        public GraphSymbol Symbol
        {
            get { return _symbol; }
        }

        //Returns the extra symbol to be drawn in the legend
        public GraphSymbol ExtraSymbol
        {
            get { return _extraSymbol; }
        }

        //Returns the legend item's text
        public override string Text
        {
            get { return _text; }            
        }

        public LineSettings LineSettings
        {
            get { return _lineSettings; }
        }

		//Returns the curve color associated with this legend item
		public override Color CurveColor
		{
			get { return _curveColor; }
		}

		//Sets or returns the curve object associated with this legend item
		public GraphCurve Curve { get; set; }

        public override string OverriddenLegendText
        {
            // Without an edit, the item's own text is shown.
            get { return _legendItemBeingEdited != null ? _legendItemBeingEdited.OverriddenLegendText : Text; }
        }

        public override bool UseOverriddenColorTable
        {
            get { return _legendItemBeingEdited != null && _legendItemBeingEdited.UseOverriddenColorTable; }
            set
            {
                // Without an edit, the value is dropped and the getter stays false.
                if (_legendItemBeingEdited != null)
                {
                    _legendItemBeingEdited.UseOverriddenColorTable = value;
                }
            }
        }

        public override bool HasTextChanged
        {
            get
            {
                return
                    (
                        _legendItemBeingEdited != null // is inline editing happening anywhere?
                        && _legendItemWhenStartingEdit != null // is the editing of this item being listened to for changes?
                        && (_legendItemBeingEdited != _legendItemWhenStartingEdit) // check if the objects are the same. They would be when we're only changing the color
                    );
            }
        }

        public override bool HasOverride
        {
            get { return _legendItemBeingEdited != null; }
        }

        //Sets or returns the color of the legend item's text
        public override Color OverriddenTextColor
        {
            get { return base.OverriddenTextColor; }
            set
            {
                // The base colour is always stored. During an edit it is also copied, with
                // automatic and curve-colour modes off, so the explicit colour wins.
                base.OverriddenTextColor = value;

                if (_legendItemBeingEdited != null)
                {
                    _legendItemBeingEdited.OverriddenTextColor = value;
                    _legendItemBeingEdited.TextColorUseAutomatic = false;
                    _legendItemBeingEdited.TextColorUseCurveColor = false;
                }
            }
        }

        public bool AlreadyDisposed
        {
            get { return _alreadyDisposed;  }
        }

        #region Inline editing things

        public LegendItemEditInformation EditInformation
        {
            get
            {
                // This is null when not editing, and each read builds a new holder.
                return _legendItemBeingEdited != null
                    ? new LegendItemEditInformation
                    {
                        OverrideBeingEdited = _legendItemBeingEdited,
                        OverrideAddedWhenStartingEdit = _legendItemAddedWhenStartingEdit,
                        OverrideWhenStartingEdit = _legendItemWhenStartingEdit
                    }
                    : null;
            }
            set
            {
                // A null value is ignored, so this setter cannot clear edit state.
                if (value != null)
                {
                    _legendItemBeingEdited = value.OverrideBeingEdited;
                    _legendItemAddedWhenStartingEdit = value.OverrideAddedWhenStartingEdit;
                    _legendItemWhenStartingEdit = value.OverrideWhenStartingEdit;
                }
            }
        }

        public class LegendItemEditInformation
        {
            public CurveOverride OverrideBeingEdited { get; set; }
            public CurveOverride OverrideWhenStartingEdit { get; set; }
            public bool OverrideAddedWhenStartingEdit { get; set; } // we need to remove this legend item from our settings when we finish editing
        }

        private CurveOverride _legendItemBeingEdited; // this is the object associated with this legend item that gets temporarily changed. Not the one in the data section.
        private CurveOverride _legendItemWhenStartingEdit; // this is the other legend object when we start editing, so that we can compare the original with the edit version
        private bool _legendItemAddedWhenStartingEdit; // this is whether we needed to create this legend item to start editing

        #endregion

        //Performs cleanup of this object
        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		//Performs cleanup of this object
		public virtual void Dispose(bool isDisposing)
		{
			// Repeated calls do nothing.
			if (_alreadyDisposed)
				return;
			
			// Symbols are disposed only on an explicit Dispose, not when isDisposing is false.
			if (isDisposing)
			{
				if (_symbol != null)
				{
					_symbol.Dispose();
					_symbol = null;
                }

                if (_extraSymbol != null)
                {
                    _extraSymbol.Dispose();
                    _extraSymbol = null;
                }
			}
			
			_alreadyDisposed = true;
		}

        public override void ReplaceText(string text)
        {
            _text = text;
        }

        public override void FinishInlineEdit(int itemIndex, LegendDefinition legend)
        {
            // This does nothing if no edit was started, and it leaves the edit state as it is.
            if (_legendItemWhenStartingEdit != null && _legendItemBeingEdited != null)
            {
                // check what has changed compared to when we started editing
                bool colorChanged = _legendItemBeingEdited.OverriddenTextColor != _legendItemWhenStartingEdit.OverriddenTextColor;
                bool textChanged = _legendItemBeingEdited.OverriddenLegendText != _legendItemWhenStartingEdit.OverriddenLegendText;

                // Text is compared as stored rich text, so a formatting-only change still reports,
                // possibly with equal plain strings.
                if (colorChanged || textChanged)
                {
                    // do a best effort. It's always legends anyway
                    if (legend != null && legend.Parent != null && legend.Parent.ParentControl != null)
                    {
                        // A Graphics is needed only to turn rich text into plain text. It is
                        // disposed after the notification, so listeners get plain strings.
                        using (Graphics g = legend.Parent.ParentControl.CreateGraphics())
                        {
                            string dstValue = RichTextHandler.ExtractTextFromRichText(_legendItemBeingEdited.OverriddenLegendText, g);
                            string srcValue = RichTextHandler.ExtractTextFromRichText(_legendItemWhenStartingEdit.OverriddenLegendText, g);

                            legend.OnLegendItemChanged(itemIndex, colorChanged, srcValue, dstValue);
                        }
                    }
                }
            }
        }

        public override void CancelInlineEdit(LegendDefinition legend)
        {
            // Nothing happens unless an edit was started and ItemHandler is set. Unlike
            // StartInlineEdit, legend and legend.Parent are not null-checked here.
            if (_legendItemBeingEdited != null && ItemHandler != null)
            {
                // remove or revert the curveoverride in the graph settings
                CurvesDisplaySettings settings = legend.Parent.CurvesSettings as CurvesDisplaySettings;

                if (settings != null)
                {
                    if (_legendItemAddedWhenStartingEdit)
                    {
                        ItemHandler.RemoveCurveOverride(settings.CurveOverrides);
                        // Clearing this turns HasOverride off and makes OverriddenLegendText fall
                        // back to Text.
                        _legendItemBeingEdited = null;
                    }
                    else
                    {
                        ItemHandler.ReplaceCurveOverride(settings.CurveOverrides, _legendItemWhenStartingEdit);
                        // After a revert, the live and starting references point to one object, so
                        // HasTextChanged reads false.
                        _legendItemBeingEdited = _legendItemWhenStartingEdit;
                    }
                }
            }
        }

        public override void StartInlineEdit(Color textColor, string text, LegendDefinition legend)
        {
            if (legend != null && legend.Parent != null)
            {
                CurvesDisplaySettings settings = legend.Parent.CurvesSettings as CurvesDisplaySettings;
                if (settings != null)
                {
                    CurveOverride found = ItemHandler.FindCurveOverride(settings.CurveOverrides);

                    // This must be recorded before the override is added. A cancel then removes an
                    // override that editing created, instead of reverting one that already
                    // existed.
                    _legendItemAddedWhenStartingEdit = found == null;

                    if (found == null)
                    {
                        // A new override is seeded with the colour, curve-colour matching and text
                        // shown now. Its snapshot then matches it, so ending an untouched edit
                        // reports no change.
                        found = ItemHandler.AddCurveOverride(settings.CurveOverrides); // give it an ID & guid
                        found.OverriddenTextColor = textColor;
                        found.TextColorUseCurveColor = legend.MatchTextToCurveColor;
                        found.SetOverriddenLegendTextNoUndo(text);
                    }

                    _legendItemBeingEdited = found;
                    // The snapshot is a separate copy taken after the override is found or
                    // created. FinishInlineEdit compares against it, and a cancel writes it back,
                    // so edits made to the live override never reach it.
                    _legendItemWhenStartingEdit = new CurveOverride(found);
                }
            }

        }

        public override void SetOverriddenLegendTextNoUndo(string text, bool includesColorChange = false)
        {
            if (_legendItemBeingEdited != null)
            {
                _legendItemBeingEdited.SetOverriddenLegendTextNoUndo(text, includesColorChange);
            }
        }

        public override bool ToggleLegendItemUseCurveColor(LegendDefinition legend)
        {
            if (_legendItemBeingEdited != null)
            {
                // The colour is read before the flags change, so the override keeps the colour
                // that was showing. Automatic colour and the colour table are then switched off so
                // the toggled flag decides the colour.
                _legendItemBeingEdited.OverriddenTextColor = GetTextColor(legend);
                _legendItemBeingEdited.TextColorUseCurveColor = !_legendItemBeingEdited.TextColorUseCurveColor;
                _legendItemBeingEdited.TextColorUseAutomatic = false;
                _legendItemBeingEdited.UseOverriddenColorTable = false;
                return true;
            }
            return false;
        }

		//Modifies the provided menu item
        protected override void TweakLegendItemAutomaticColor(MenuItemWrapper menuItem, LegendDefinition legend)
		{
			menuItem.Checked = _legendItemBeingEdited != null && _legendItemBeingEdited.TextColorUseAutomatic;
			// Both colour menu items are enabled only while the legend is inline editing and this
			// item holds an override.
			menuItem.Enabled = legend.IsInlineEditing && _legendItemBeingEdited != null;
		}

        protected override void TweakLegendItemUseCurveColor(MenuItemWrapper menuItem, LegendDefinition legend)
		{
			bool check = false;
			if (_legendItemBeingEdited != null)
			{
				// there's a difference between the auto legend color, and the custom legend color
				check = _legendItemBeingEdited.TextColorUseAutomatic ? legend.MatchTextToCurveColor : _legendItemBeingEdited.TextColorUseCurveColor;
			}
			menuItem.Checked = check;
			menuItem.Enabled = legend.IsInlineEditing && _legendItemBeingEdited != null;
		}

        private Color GetTextColor(LegendDefinition legend)
        {
            // consider the curve item having new color
            Color dstTextColor;
            // Automatic colour takes precedence over the item's own curve-colour flag. In that
            // case the legend-wide setting decides.
            if (_legendItemBeingEdited.TextColorUseAutomatic == false)
            {
                dstTextColor = _legendItemBeingEdited.TextColorUseCurveColor ? CurveColor : _legendItemBeingEdited.OverriddenTextColor;
            }
            else
            {
                dstTextColor = legend.MatchTextToCurveColor ? CurveColor : legend.LegendTextColor;
            }
            return dstTextColor;
        }

		//Returns a string representation of this legend item object
		public override string ToString()
		{
			// A null or empty Text gives "LegendItem: ".
			return "LegendItem: " + (!string.IsNullOrEmpty(Text) ? Text : string.Empty);
		}
	}
}
