namespace CalroVex.CommonComponents.Graph.Legend
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using Curves;
	using General;


	#region --- class LegendTitle : LegendItemBase ---

	/// <summary>
	/// Title of a legend. Acts like a regular legend in <see cref="LegendDefinition"/> except
	/// in many cases the title is used instead of the curve/file.
	/// </summary>
	internal class LegendTitle : LegendItemBase
	{
		/// <summary>
		/// Null means no preview text is installed; the displayed text then falls back to the
		/// legend's own title.
		/// </summary>
		private string _overriddenText;
		private string _textBeforeEdit;
		/// <summary>
		/// Cancel uses this flag to decide whether to drop the preview text or restore the exact
		/// pre-edit state.
		/// </summary>
		private bool _textWasOverriddenBeforeEdit;

		/// <summary>
		/// Initializes a new instance of the LegendTitle class.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Legend is null</exception>
		public LegendTitle(LegendDefinition legend)
		{
			// check parameter
			CheckParameter.ForNull(legend, "legend");

			Legend = legend;

			// create handler
			TitleHandler = new LegendTitleItemHandler(legend);
			// The title handler is kept in a typed field as well, because finish and cancel call
			// LegendTitleItemHandler.FinishInlineEdit, which the base ItemHandler does not expose.
			ItemHandler = TitleHandler;
		}

		/// <summary>
		/// Creates a LegendTitle for reading from file system only.
		/// </summary>
		protected LegendTitle()
		{
		}

		#region ++++ properties ++++

		/// <summary>
		/// Gets or sets the <see cref="LegendDefinition"/> associated with this title
		/// </summary>
		public LegendDefinition Legend { get; private set; }

		/// <summary>
		/// Gets the title to be displayed in the legend.
		/// </summary>
		public override string Text
		{
			// Read live from the legend, so a title change made elsewhere shows up without
			// touching this object.
			get { return this.Legend.LegendTitle; }
		}

		/// <summary>
		/// Gets the color of the text to use for this title. Depending on other configuration settings
		/// the <see cref="Legend"/>'s <see cref="LegendDefinition.LegendTextColor"/> may take precedence.
		/// </summary>
		public override Color CurveColor
		{
			get { return this.Legend.LegendTextColor; }
		}

		/// <summary>
		/// Gets the text to be displayed in a legend item and used in a legend preview (before a change
		/// is committed. If there is no temporary legend text installed the method falls back on the regular legend text.
		/// </summary>
		public override string OverriddenLegendText
		{
			// During an edit this returns the preview text, so the legend can show uncommitted
			// text while the stored title stays unchanged.
			get { return _overriddenText ?? this.Text; }
		}

		/// <summary>
		/// Gets or sets whether the temporary overridden curve color table is in effect. This configuration
		/// of a color table is for use with legend modification previews and must be set AFTER the affected
		/// legend item's color table has been updated to the new value to make sure undo returns to the correct state.
		/// Will never be set for legend titles.
		/// </summary>
		public override bool UseOverriddenColorTable
		{
			// Titles never take part in colour table previews, so the setter discards the value
			// and the getter always reports false.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets value indicating whether the text of this legend item has been changed
		/// </summary>
		public override bool HasTextChanged
		{
			// Case-sensitive, culture-aware comparison of the pre-edit text with the preview; two
			// nulls compare equal, so nothing has changed.
			get { return String.Compare(_textBeforeEdit, _overriddenText, false, CultureInfo.CurrentCulture) != 0; }
		}

		/// <summary>
		/// Gets value indicating whether the legend title has an overridden text.
		/// </summary>
		public override bool HasOverride
		{
			// Only a non-null preview counts as an override; an empty string still counts as one.
			get { return _overriddenText != null; }
		}

		/// <summary>
		/// Legend item handlers required to store current legend state with the main graph
		/// </summary>
		private LegendTitleItemHandler TitleHandler { get; set; }

		#endregion ++++ properties ++++

		#region +++ methods +++

		/// <summary>
		/// Replaces the text of this legend item with the suppiled argument. For all
		/// legend items but legend titles this method is basically redundant as the matching
		/// <see cref="ILegendItemHandler"/> is being used and applied to a <see cref="CurveOverride"/> data object.
		/// Legend titles may simply modify the text of the <see cref="Legend"/> as needed.
		/// </summary>
		/// <param name="text">New legend item text</param>
		public override void ReplaceText(string text)
		{
			// The preview is cleared before the title is written, so OverriddenLegendText returns
			// the new title and not a stale preview.
			_overriddenText = null;
			this.Legend.LegendTitle = text;
		}

		/// <summary>
		/// After editing the legend text is complete - finishes all graph modifications
		/// </summary>
		/// <param name="itemIndex">Index of item being edited</param>
		/// <param name="legend">Parent legend definition</param>
		public override void FinishInlineEdit(int itemIndex, LegendDefinition legend)
		{
			// A null preview means nothing is committed and the stored title is left as it is.
			if (_overriddenText != null)
			{
				// overridden text probably should never be null - but just to be sure...
				this.Legend.LegendTitle = _overriddenText;
				_overriddenText = null;
			}
			_textBeforeEdit = null;
			// Selection is cleared on finish as well as on cancel, so the title never stays
			// selected after an edit.
			TitleHandler.FinishInlineEdit();
		}

		/// <summary>
		/// Cancels the in-line edit of text and resets the item text to the way it
		/// was when we started editing.
		/// </summary>
		/// <param name="legend">Parent legend definition</param>
		public override void CancelInlineEdit(LegendDefinition legend)
		{
			// Without an earlier override the preview is simply dropped, and the title falls back
			// to the unchanged legend text.
			if (!_textWasOverriddenBeforeEdit)
			{
				// No overridden text before the edit was started.
				// Delete the overridden text to keep the legend data from being cluttered with unnecessary information.
				_overriddenText = null;
			}
			else
			{
				// We had overridden text when the edit was started - reset to the exact way we were before we started edit.
				_overriddenText = _textBeforeEdit;
				// over the edit, the user could modify the legend title - thus the legend text of the legend needs to be updated, too
				this.Legend.LegendTitle = _textBeforeEdit;
			}
			// Deselects the title whichever branch ran.
			TitleHandler.FinishInlineEdit();
		}

		/// <summary>
		/// Begins inline editing of your legend item text. The legend item text controls handed
		/// to this method must remember enough state to be able to either save their changes when
		/// FinishInlineEdit or validate are called and remember how to undo their changes if CancelInlineEdit
		/// is called.
		/// </summary>
		/// <param name="textColor">Original text color - only used if the text color is modified before edit.</param>
		/// <param name="text">Original text</param>
		/// <param name="legend">Parent legend definition</param>
		public override void StartInlineEdit(Color textColor, string text, LegendDefinition legend)
		{
			// The item is selected first, before any edit state is recorded.
			ItemHandler.Select();

			// remember original text for finish/cancel
			_textBeforeEdit = text;
			// Must be captured before the next line installs the preview, or it would always read
			// true.
			_textWasOverriddenBeforeEdit = (_overriddenText != null); // remember whether we have overridden text before the edit
			// From here until finish or cancel, HasTextChanged compares this preview against
			// _textBeforeEdit.
			SetOverriddenLegendTextNoUndo(text);
		}

		/// <summary>
		/// Sets the text to be displayed in a legend item and used in a legend preview without
		/// creating a new undo action - the caller to this method must provide the undo state.
		/// </summary>
		/// <param name="text">Non-null text to display while select is in preview mode.</param>
		/// <param name="includesColorChange">This method return value does not indicate whether a text color
		/// change has been made. For a single text change we should record the whole state as part of the purely text undo - but
		/// for actions that involve both text and color changes (like a reset)
		/// we should not attach a new text state to the undo action.</param>
		public override void SetOverriddenLegendTextNoUndo(string text, bool includesColorChange = false)
		{
			// Only the field is set; includesColorChange has no effect because titles carry no
			// colour override.
			_overriddenText = text;
		}

		#endregion +++ methods +++
	}
		
	#endregion --- class LegendTitle : LegendItemBase ---


	#region --- class LegendTitleItemHandler : ILegendItemHandler ---

	/// <summary>
	/// Handler for the legend title - does not really do anything except keep a query-able selected state
	/// </summary>
	internal class LegendTitleItemHandler : ILegendItemHandler, CalroVex.CommonComponents.Graph.Interfaces.ISubSelection
	{
		/// <summary>
		/// Initializes a new instance of the LegendTitleItemHandler class.
		/// </summary>
		/// <param name="legend">Legend with a title</param>
		public LegendTitleItemHandler(LegendDefinition legend)
		{
			// check parameter
			CheckParameter.ForNull(legend, "legend");

			// The legend is stored on construction and not read anywhere else in this class.
			Legend = legend;
		}

		#region +++ properties +++

		#region ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		private LegendDefinition Legend { get; set; }

		/// <summary>
		/// Legends have no file id
		/// </summary>
		public Guid FileId
		{
			// Titles belong to no file, so Guid.Empty serves as their id and also appears in
			// ToString.
			get { return Guid.Empty; }
		}

		#endregion ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		#region ++++ ISubSelection ++++

		/// <summary>
		/// Gets whether the title is selected
		/// </summary>
		public bool IsSelected { get; set;}

		#endregion ++++ ISubSelection ++++

		#endregion +++ properties +++

		#region +++ methods +++

		#region ++++ ISubSelection ++++

		/// <summary>
		/// Selects this item as if it were selected with a mouse up in the graph area
		/// </summary>
		public void Select()
		{
			// Selection is a plain flag, cleared only by FinishInlineEdit or by the public setter.
			IsSelected = true;
		}

		#endregion ++++ ISubSelection ++++

		#region ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		/// <summary>
		/// Titles have no curve override; callers always get null here and must handle it.
		/// </summary>
		public CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
		{
			return null;
		}

		/// <summary>
		/// No override is ever created for a title; the result is always null.
		/// </summary>
		public CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
		{
			return null;
		}

		/// <summary>
		/// There is nothing to remove, because titles never add an override.
		/// </summary>
		public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
		{
		}

		/// <summary>
		/// Ignored, because the title text lives on the legend and not in an override.
		/// </summary>
		public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
		{
		}

		public bool IsMatchingItem(ILegendItemHandler handler)
		{
			// Any two title handlers match, since each legend has a single title.
			return (handler is LegendTitleItemHandler);
		}

		/// <summary>
		/// Gets whether this item behaves like a special selection (such as covering the zone used in a
		/// calibration reference material). Subselections for such items may not
		/// </summary>
		public bool IsSpecialCurve
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a debugging description of this item.
		/// </summary>
		/// <returns>A debugging string</returns>
		[System.ComponentModel.Localizable(false)]
		public override string ToString()
		{
			return "LegendTitleItemHandler " + FileId.ToString();
		}

		#endregion ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		/// <summary>
		/// Handle new text for title
		/// </summary>
		public void FinishInlineEdit()
		{
			IsSelected = false;
		}

		#endregion +++ methods +++

	}

	#endregion --- class LegendTitleItemHandler : ILegendItemHandler ---
}
