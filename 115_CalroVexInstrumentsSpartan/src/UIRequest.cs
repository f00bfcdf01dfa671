namespace CalroVex.Instruments.Spartan
{
    using System.Collections.Generic;

    using Divelements.SandRibbon;

    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Utils;

    /////----------------------------------------------------------------------------
    ////  
    /////<summary>
    /////  Null Instrument UI Request is used to manipulate the TRIOS UI when a NULL TRIOS Instrument is used.
    /////  The main application requests UI changes from the instrument through this object.
    /////  On the first request the Spartan Ribbon is returned; on a later request the
    /////  Ribbon Form is closed and the Home Tab of the main form is adjusted.
    /////</summary>  
    ////----------------------------------------------------------------------------
    public class UIRequest
    {
        private List<object> uiRequest = null;
        private SpartanRibbon ribbonForm = null;

        ////----------------------------------------------------------------------------
        ////  GetUIRequest
        ////<summary>
        ////  This method is hooked into the TRIOS main application.
        ////  Returns the next pending UI request, or null when there is none.
        ////</summary>
        ////----------------------------------------------------------------------------
        public object GetUIRequest()
        {
            ////---------------------------------------------
            //// Return null object if we have no UI request.
            ////---------------------------------------------
            object uiRequestObject = null;

            ////-------------------------------------------------
            //// Generate UI request if Null Request List is null.
            //// Request contains Ribbon Form.
            ////-------------------------------------------------
            if (this.uiRequest == null)
            {
                // The list is created only once, so the ribbon is built and handed out only on the
                // first call. Afterwards the list stays empty rather than null.
                this.uiRequest = new List<object>
                {
                    this.ribbonAdditions()  ////  Ribbon Form for the current TRIOS Instrument
                };
            }

            ////---------------------------------------------
            //// Close Ribbon Form if request List is Empty.
            ////---------------------------------------------
            if (this.uiRequest.Count == 0 && this.ribbonForm != null)
            {
                // Close, Dispose and null together make sure this cleanup and the title and tab
                // changes below happen only once.
                this.ribbonForm.Close();
                this.ribbonForm.Dispose();
                this.ribbonForm = null;

                // This runs only on the call after the ribbon was handed out, because ribbonForm
                // is nulled just above. Every later call skips this block and returns null.
                this.setFormTitle();
                this.removeRibbonItems();
            }

            ////-----------------------
            //// Return UI Request.
            ////-----------------------
            if (this.uiRequest.Count > 0)
            {
                // Requests are taken from the front of the list, so they are served first in,
                // first out.
                uiRequestObject = this.uiRequest[0];
                this.uiRequest.RemoveAt(0);
            }

            return uiRequestObject;
        }

        private object ribbonAdditions()
        {
            //// Build Ribbon object.
            this.ribbonForm = new SpartanRibbon();

            //// Due to Ribbon Design -- pre -build form in this class  
            //// This is to setup code paths used in panel updates from the Ribbon Controls.
            ////-----------------------------------------------------------------------------
            this.ribbonForm.Opacity = 0;  ////  Hide form from user
            // Show followed by Hide makes Windows Forms create the form and its controls. Opacity
            // 0 keeps the form from flashing on screen in between.
            this.ribbonForm.Show();
            this.ribbonForm.Hide();

            ////-------------------------------------------
            //// Return Ribbon object as part of request.
            ////-------------------------------------------
            var ribbonRequest = (object)this.ribbonForm.ribbonSpartan;

            // The host receives a control that belongs to ribbonForm, which is the form later
            // closed and disposed.
            return ribbonRequest;
        }

        private void setFormTitle()
        {
            // If the app does not implement IHasInstrument, the title is left unchanged.
            if (MainApp.App is IHasInstrument)
            {
                var title = string.Format("{0} : {1}", 
                    (MainApp.App as IHasInstrument).Instrument.SerialNumber, TRIOSVersionNumber.ToString());
                MainApp.App.MainForm.Text = title;
            }
        }

        private void removeRibbonItems()
        {
            var mainForm = MainApp.App.MainForm;

            // Only direct children of the main form are searched, so a ribbon nested inside
            // another container is not found.
            foreach (System.Windows.Forms.Control control in mainForm.Controls)
            {
                if (control is Divelements.SandRibbon.Ribbon)
                {
                    var ribbonControl = control as Divelements.SandRibbon.Ribbon;
                    foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                    {
                        // Tabs without a Tag are skipped. Every tab whose Tag text is HomeTab gets
                        // adjusted.
                        if (ribbonTab.Tag != null && ribbonTab.Tag.ToString() == "HomeTab")
                            this.tweakHomeTab(ribbonTab);
                    }
                }
            }
        }

        private void tweakHomeTab(RibbonTab ribbonTab)
        {
            this.removeRibbonTabChunk(ribbonTab, "GeometryChunk");
            this.removeRibbonTabChunk(ribbonTab, "HomeTabProcedureChunk");
            this.removeRibbonTabChunk(ribbonTab, "DebugTesting");
        }

        private bool removeRibbonTabChunk(RibbonTab ribbonTab, string tagName)
        {
            var rtn = false;
            // The loop scans from the end and stops at the first match, so only the last chunk
            // with this tag is removed. It returns false when no chunk matches.
            for (int i = ribbonTab.Chunks.Count - 1; i >= 0; i--)
            {
                var chunk = ribbonTab.Chunks[i];
                if (chunk.Tag != null && chunk.Tag.ToString() == tagName)
                {
                    ribbonTab.Chunks.RemoveAt(i);
                    rtn = true;
                    break;
                }
            }
            return rtn;
        }
    }
}
