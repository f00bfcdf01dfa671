/*
 * Hosts the event procedure editor: the runtime constructor creates a BaseAresProcedureViewModel
 * from the runtime arguments. ToString writes the editor's controls out as multi-line text, one
 * control per line, including optional groups only while they are visible. It is the only view
 * here with no G3 instrument overload and no parameterless constructor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherEvent.xaml
    /// </summary>
    public partial class OtherEvent
    {
        #region Constructors

        // to be used at runtime
        public OtherEvent(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Assigned before InitializeComponent so the view model exists when the XAML content
            // is built.
            ViewModel = new BaseAresProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        #endregion

        #region Public Methods
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The event checkbox is always written first, whatever the visibility of the groups
            // below.
            sb.Append(EventChk.ToString()); sb.AppendLine();

            // WPF IsVisible is false whenever the element or an ancestor is not shown, so hidden
            // groups contribute no lines at all.
            if (EventNumberGroupBox.IsVisible)
            {
                // IsChecked.Value throws if the radio button's checked state is null. When the
                // first button is not checked, the second one's text is written without checking
                // whether it is selected.
                if (Event1Radio.IsChecked.Value) { sb.Append(Event1Radio.ToString()); sb.AppendLine(); }
                else { sb.Append(Event2Radio.ToString()); sb.AppendLine(); }
            }

            if (EventSynchronizeGroupBox.IsVisible)
            {
                if (ImmediateRadio.IsChecked.Value) { sb.Append(ImmediateRadio.ToString()); sb.AppendLine(); }
                else { sb.Append(SynchronizedtonextRadio.ToString()); sb.AppendLine(); }
            }
            if (TimingsGroupBox.IsVisible)
            {
                sb.Append(ARProcedureEventDelayTime.ToString()); sb.AppendLine();
                sb.Append(ARProcedureEventDuration.ToString()); sb.AppendLine();
            }

            // The UV checkbox is gated on its own visibility, not on a group box.
            if (UVChk.IsVisible)
            {
                sb.Append(UVChk.ToString()); sb.AppendLine();
            }

            // Always written last and without a trailing line break, so the result never ends with
            // a newline.
            sb.Append(Link_ARProcedureEventUVCalibrationType_E.ToString());

            return sb.ToString();
        }

        #endregion

    }
}
