/*
 * Builds the event view, which derives from BaseView rather than BaseViewEx and has no
 * parameterless constructor. It sets a BaseAresProcedureViewModel, but its ToString reads the
 * controls themselves rather than the view model. It does not override GetThumbnailText.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.VelroLio.Controls;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherEvent.xaml
    /// </summary>
    public partial class OtherEvent : BaseView
    {
        public OtherEvent(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base()
        {

            this.ViewModel = new BaseAresProcedureViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }
        public override string ToString()
        {
            // Writes one control's text per line, skipping any group that WPF reports as not
            // visible. For example, with every group and UVChk hidden, the result is EventChk's
            // text, a line break, then the calibration link text with no trailing line break.
            System.Text.StringBuilder s = new StringBuilder();
            s.Append(this.EventChk.ToString());
            s.AppendLine();
            if (this.EventNumberGroupBox.IsVisible)
            {
                // IsChecked is a nullable bool and .Value needs it to hold a value. Event2Radio is
                // written whenever Event1Radio is not checked.
                if (this.Event1Radio.IsChecked.Value)
                {
                    s.Append(this.Event1Radio.ToString());
                    s.AppendLine();
                }
                else
                {
                    s.Append(this.Event2Radio.ToString());
                    s.AppendLine();
                }
            }
            if (this.EventSynchronizeGroupBox.IsVisible)
            {
                // As with the event number radios, SynchronizedtonextRadio is written whenever
                // ImmediateRadio is not checked.
                if (this.ImmediateRadio.IsChecked.Value)
                {
                    s.Append(this.ImmediateRadio.ToString());
                    s.AppendLine();
                }
                else
                {
                    s.Append(this.SynchronizedtonextRadio.ToString());
                    s.AppendLine();
                }

            }
            if (this.TimingsGroupBox.IsVisible)
            {
                // The delay time is written before the duration, each on its own line.
                s.Append(this.ARProcedureEventDelayTime.ToString());
                s.AppendLine();
                s.Append(this.ARProcedureEventDuration.ToString());
                s.AppendLine();
            }
            if (this.UVChk.IsVisible)
            {
                s.Append(this.UVChk.ToString());
                s.AppendLine();
            }
        
            // Appended whether or not any group is visible, and last, so the text ends without a
            // line break.
            s.Append(this.Link_ARProcedureEventUVCalibrationType_E.ToString());
            return s.ToString();
        }
    }
}
