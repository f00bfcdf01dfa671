/*
 * Copies the selection's start and length and the input text position into new objects, null where
 * absent. Reinstate writes both back, input position first and selection last.
 */
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Document {
   internal class SaveSelection {
      internal SaveSelection(ICommonText txCommon, IFormattedText txFormatted) {
         Selection = txFormatted.Selection == null ? null : new Selection(txFormatted.Selection.Start, txFormatted.Selection.Length);
         InputPosition = txCommon.InputPosition == null ? null : new InputPosition(txCommon.InputPosition.TextPosition);
      }
      public Selection Selection { get; private set; }
      public InputPosition InputPosition { get; private set; }
      public void Reinstate(ICommonText txCommon, IFormattedText txFormatted) {
         txCommon.InputPosition = InputPosition;
         txFormatted.Selection = Selection;
      }
   }
}
