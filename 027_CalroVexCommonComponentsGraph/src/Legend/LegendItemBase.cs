/*
 * Base for entries drawn in the legend. Subclasses supply the text, colour, override state and
 * inline editing. Selection and curve-override calls are forwarded to an assignable ItemHandler.
 * Each forwarding member allows a null handler: true-or-false queries give false, lookups give
 * null and actions do nothing. The two menu hooks by default uncheck and disable their menu entry,
 * and the use-curve-colour entry is also hidden, so a subclass must override them to offer those
 * options.
 */
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Utils;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Legend
{
    public abstract class LegendItemBase : ILegendItemHandler, ISubSelection
    {
        #region Overriden Properties

        public abstract string Text { get; }

        public abstract Color CurveColor { get; }

        public abstract string OverriddenLegendText { get; }

        public abstract bool UseOverriddenColorTable
        {
            get;
            set;
        }

        public abstract bool HasTextChanged { get; }

        public abstract bool HasOverride { get; }

        public abstract void ReplaceText(string text);

        public abstract void StartInlineEdit(Color textColor, string text, LegendDefinition legend);

        public abstract void FinishInlineEdit(int itemIndex, LegendDefinition legend);

        public abstract void CancelInlineEdit(LegendDefinition legend);

        public abstract void SetOverriddenLegendTextNoUndo(string text, bool includesColorChange=false);

        #endregion
        
        #region ISubSelection Members

        /// <summary>
        /// LegendTitle sets this to its title handler in its constructor. While it is null, every
        /// forwarding member below does nothing.
        /// </summary>
        public ILegendItemHandler ItemHandler { get; set; }

        /// <summary>
        /// No starting value is given, so it holds Color.Empty until it is set.
        /// </summary>
        public virtual Color OverriddenTextColor { get; set; }

        public virtual bool IsSelected
        {
            get { return ItemHandler != null && ItemHandler.IsSelected; }
        }

        public virtual void Select()
        {
            if (ItemHandler != null)
            {
                ItemHandler.Select();
            }
        }

        /// <summary>
        /// Returns null both when there is no handler and when the handler finds no override, so
        /// callers cannot tell these two cases apart.
        /// </summary>
        public virtual CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
        {
            return ItemHandler != null
                        ? ItemHandler.FindCurveOverride(overrideCollection)
                        : null;
        }

        /// <summary>
        /// The handler may also return null, for example when the collection cannot add the entry
        /// or when the handler does not support overrides.
        /// </summary>
        public virtual CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
        {
            return ItemHandler != null
                        ? ItemHandler.AddCurveOverride(overrideCollection)
                        : null;
        }

        public virtual void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
        {
            if (ItemHandler != null)
            {
                ItemHandler.RemoveCurveOverride(overrideCollection);
            }
        }

        public virtual void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
        {
            if (ItemHandler != null)
            {
                ItemHandler.ReplaceCurveOverride(overrideCollection, curveOverride);
            }
        }

        /// <summary>
        /// The comparison is left to this item's handler, so two items match when their handlers
        /// match.
        /// </summary>
        public virtual bool IsMatchingItem(ILegendItemHandler handler)
        {
            return ItemHandler != null && ItemHandler.IsMatchingItem(handler);
        }

        public virtual bool IsSpecialCurve
        {
            get { return ItemHandler != null && ItemHandler.IsSpecialCurve; }
        }

        #endregion
        
        /// <summary>
        /// By default the automatic-colour menu entry is shown unchecked and disabled; the legend
        /// argument is not read here.
        /// </summary>
        protected virtual void TweakLegendItemAutomaticColor(MenuItemWrapper menuItem, LegendDefinition legend)
        {
            menuItem.Checked = false;
            menuItem.Enabled = false;
        }

        protected virtual void TweakLegendItemUseCurveColor(MenuItemWrapper menuItem, LegendDefinition legend)
        {
            menuItem.Visible = false;
            menuItem.Checked = false;
            menuItem.Enabled = false;
        }

        /// <summary>
        /// Returns true if its state changed, false otherwise.
        /// </summary>
        public virtual bool  ToggleLegendItemUseCurveColor(LegendDefinition legend)
        {
            // This level has no colour mode to toggle, so it always reports that nothing changed.
            return false;
        }
    }
}
