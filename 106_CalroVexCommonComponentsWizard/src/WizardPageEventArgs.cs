/*
 * Event data for page-level wizard events: the page, its index, and the Cancel flag inherited from
 * CancelEventArgs. WizardControl reads all three back after a Next or Back handler runs, so
 * changing Page or PageIndex redirects navigation and setting Cancel stops it.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Wizard
{
    public class WizardPageEventArgs : CancelEventArgs
    {
        private WizardPage page;
        private int pageIndex;

        public WizardPageEventArgs(WizardPage page, int pageIndex)
        {
            CheckParameter.ForNull(page, null);
            // The index is checked against a minimum of 0, and the setter below applies the same
            // check.
            CheckParameter.ForMinimum(pageIndex, 0, null);
            this.page = page;
            this.pageIndex = pageIndex;
        }

        public WizardPage Page
        {
            get { return this.page; }
            set
            {
                CheckParameter.ForNull(value, null);
                this.page = value;
            }
        }

        public int PageIndex
        {
            get { return this.pageIndex; }
            set
            {
                CheckParameter.ForMinimum(value, 0, null);
                this.pageIndex = value;
            }
        }
    }
}
