/*
 * A print preview dialog whose toolbar print button opens a print dialog instead of printing at
 * once. The constructor takes the first item of the tool strip at Controls[1] and copies its image
 * and display style onto a new button. It then swaps the new button in at the same position. The
 * click handler shows a PrintDialog bound to the previewed Document and prints only on OK.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    public class PrintPreviewDialogEx : PrintPreviewDialog
    {
        public PrintPreviewDialogEx()
        {
            // Replace the print button with one that shows the print dialog
            ToolStripButton originalButton = ((ToolStrip)(Controls[1])).Items[0] as ToolStripButton;
            ToolStripButton newButton = new ToolStripButton();
            newButton.Image = originalButton.Image;
            newButton.DisplayStyle = originalButton.DisplayStyle;
            // Only this handler is attached; the original button's click behaviour is not carried
            // over.
            newButton.Click += new EventHandler(b_Click);

            ((ToolStrip)(Controls[1])).Items.RemoveAt(0);
            ((ToolStrip)(Controls[1])).Items.Insert(0, newButton);
        }

        #region Right Click Event Handler

        private void b_Click(object sender, EventArgs e)
        {
            try
            {
                PrintDialog p = new PrintDialog();
                // Binding the same Document lets printer choices made in the dialog apply to the
                // print that follows.
                p.Document = this.Document;
                using(CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper<PrintDialog> wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(p))
                {
                    System.Windows.Forms.DialogResult result = wrapper.ShowDialog(
                        ()=> CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_PrintPreviewDialogEx_GetPrintDialogResult(Document)
                        );
                    // Any answer other than OK returns without printing, after the wrapper is
                    // disposed.
                    if (result != DialogResult.OK) return;
                }

                Document.PrintController = (PrintController)new StandardPrintController();
                Document.Print();
            }
            catch (Exception ex)
            {
                // Errors from the dialog or from printing are shown in a message box rather than
                // propagated.
                TAMessageBox.Show(ex.Message, ToString(), MessageBoxIcon.Asterisk, "");
            }
        }

        #endregion Right Click Event Handler

    }//class PrintPreviewDialogEx
}//namespace Trios.DocTabs
