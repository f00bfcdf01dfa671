namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;
    using CalroVex.VelroLio.Controls;
    using CalroVex.VelroLio.SupportClasses.ViewModels;

    /// <summary>
    /// Interaction logic for DHRConditioningRaman.xaml
    /// </summary>
    public partial class DHRConditioningRaman : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DHRConditioningRaman"/> class.
        /// </summary>
        public DHRConditioningRaman()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRConditioningRaman"/> class.
        /// </summary>
        /// <param name="doc">
        /// The doc.
        /// </param>
        /// <param name="scalars">
        /// The scalars.
        /// </param>
        /// <param name="limits">
        /// The limits.
        /// </param>
        /// <param name="instrument">
        /// The instrument.
        /// </param>
        public DHRConditioningRaman(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            this.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the format string.
        /// </summary>
        public override string ToString()
        {
            // The result is always two lines: the synchronisation choice, then the event delay,
            // with no trailing newline.
            var builder = new System.Text.StringBuilder();

            // If the immediate button is unchecked, the next-set option is reported; that button's
            // own state is never read. IsChecked.Value throws if the button is indeterminate.
            if (this.ARRamanStepSynchronizeImmediateRadio.IsChecked.Value)
            {
                builder.Append(this.ARRamanStepSynchronizeImmediateRadio.ToString());
            }
            else
            {
                builder.Append(this.ARRamanStepSynchronizeSynchronizetonextsetRadio.ToString());
            }

            builder.Append("\n");
            builder.Append(this.ARProcedureEventDelay.ToString());
            return builder.ToString();
        }
    }
}
