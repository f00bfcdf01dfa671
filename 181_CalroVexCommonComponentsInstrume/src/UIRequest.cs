/*
 * Hands out the ElectroForce ribbon as a single queued UI request. The first call builds a hidden
 * form, queues its ribbon control and returns it. After that the queue is empty, so each later
 * call closes and disposes the form and returns null.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;


namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class UIRequest
    {
        private List<object> uiRequest;
        private ElectroforceRibbon ribbonForm;
        public UIRequest()
        {
        }

        /// <summary>
        /// First call: the list is created with one entry, which is removed and returned. Later
        /// calls find the list empty, release the form if one exists, and return null.
        /// </summary>
        public object GetUIRequest()
        {
            object uiRequestObj = null;
            if (uiRequest == null)
            {
                uiRequest = new List<object>();
                uiRequest.Add(ribbonAdditions());
            }

            if (uiRequest.Count == 0)
            {
                if (ribbonForm != null)
                {
                    ribbonForm.Close();
                    ribbonForm.Dispose();
                    ribbonForm = null;
                }
            }

            if (uiRequest.Count > 0)
            {
                uiRequestObj = uiRequest[0];
                uiRequest.RemoveAt(0);
            }

            return uiRequestObj;

        }

        /// <summary>
        /// The form is shown and hidden at zero opacity, so it never appears on screen. It is kept
        /// in the field so a later call can close and dispose it.
        /// </summary>
        private object ribbonAdditions()
        {
            ribbonForm = new ElectroforceRibbon();
            ribbonForm.Opacity = 0;
            ribbonForm.Show();
            ribbonForm.Hide();

            return ribbonForm.ribbonElectroForce;
        }
    }
}
