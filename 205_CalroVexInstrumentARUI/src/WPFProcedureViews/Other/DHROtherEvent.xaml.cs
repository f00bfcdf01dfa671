/*
 * Code-behind for an event procedure view that builds a BaseDHRProcedureViewModel before loading
 * its XAML. Its ToString turns the on-screen event settings into line-separated text. Which
 * settings appear depends entirely on the current visibility of the group boxes and on which radio
 * in each pair is checked.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using System.Text;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for DHROtherEvent.xaml
    /// </summary>
    public partial class DHROtherEvent : BaseView
    {
        #region Constructor.

        /// <summary>
        /// Constructor for the DHR Other DHROtherEvent
        /// </summary>
        public DHROtherEvent(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        #endregion Constructor.

        /// <summary>
        /// The event checkbox is always written first; each later section is added only when its
        /// container is visible, so hidden settings leave no trace in the text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.EventChk.ToString());
            sb.AppendLine();
            if (this.EventNumberGroupBox.IsVisible)
            {
                // Only one radio of each pair is written: Event2 is written whenever Event1 is not
                // checked.
                if (this.Event1Radio.IsChecked.Value)
                {
                    sb.Append(this.Event1Radio.ToString());
                    sb.AppendLine();
                }
                else
                {
                    sb.Append(this.Event2Radio.ToString());
                    sb.AppendLine();
                }
            }
            if (this.EventSynchronizeGroupBox.IsVisible)
            {
                // Likewise, the synchronized option is written whenever Immediate is not checked.
                if (this.ImmediateRadio.IsChecked.Value)
                {
                    sb.Append(this.ImmediateRadio.ToString());
                    sb.AppendLine();
                }
                else
                {
                    sb.Append(this.SynchronizedtonextRadio.ToString());
                    sb.AppendLine();
                }
            }
            if (this.TimingsGroupBox.IsVisible)
            {
                // Delay time and duration are written together, each on its own line.
                sb.Append(this.ARProcedureEventDelayTime.ToString());
                sb.AppendLine();
                sb.Append(this.ARProcedureEventDuration.ToString());
                sb.AppendLine();
            }
            if (this.UVChk.IsVisible)
            {
                sb.Append(this.UVChk.ToString());
                sb.AppendLine();

            }
            // This combo sits inside the UV group box, so it is appended only when UV is on and
            // that group is shown.
            if (this.Link_ARProcedureEventUVCalibrationType_E.IsVisible)
            {
                // Unlike the other entries, this one is not followed by a line break, and it is
                // the last item written.
                sb.Append(this.Link_ARProcedureEventUVCalibrationType_E.ToString());
            }

            return sb.ToString();
        }
    }
}
