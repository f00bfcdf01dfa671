using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// This class aids in defining the layout and prompting for definition
    /// of the settings specific to a stress control condition step
    /// </summary>
    public partial class ConditioningStressControl : BaseViewEx
    {
        /// <summary>
        /// REQUIRED -for XAML expression generator use only (no other use!)
        /// </summary>
        public ConditioningStressControl()
        {
            // Layout only; no view model and no load command binding are set here.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor from business model data
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars">the scalar value collection object</param>
        /// <param name="limits"></param>
        public ConditioningStressControl(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits)
        {
            this.ViewModel = new CalroVex.VelroLio.SupportClasses.ViewModels.BaseProcedureViewModel(doc, scalars, limits);
            this.InitializeComponent();

            // The binding is added after InitializeComponent and only in this constructor, so the
            // parameterless constructor leaves LoadCommand with no handler and elements bound to
            // it stay disabled.
            CommandBinding b = new CommandBinding(LoadCommand, ExecuteLoadCommand);
            CommandBindings.Add(b);
        }

        /// <summary>
        /// The same for the ARES-G3 instrument; this view's model takes no instrument.
        /// </summary>
        public ConditioningStressControl(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
            : this(doc, scalars, limits)
        {
        }

        /// <summary>
        /// Returns the base class text unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// the command property for element binding
        /// </summary>
        public RoutedCommand LoadCommand { get; set; } = new RoutedCommand();

        /// <summary>
        /// Method for binding to the load command 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ExecuteLoadCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The using block disposes the dialog wrapper even if showing the dialog or storing
            // the path throws.
            using (var dlg = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.OpenFileDialog()))
            {
                // The first lambda sets the file filter before display, the second returns the
                // chosen file name, and the third supplies the result used when the dialog is
                // answered without being shown.
                var dlgResult = dlg.ShowDialog(openFileDialog =>
                {
                    openFileDialog.Filter = CommonComponents.FormHelper.Properties.Resources.FileCreepLoadDialogFilter;
                }, (dlgResult_, modalDlg) => modalDlg.FileName,
                    () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ModalDialogSentinel.Common.IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().TartUI_ARESWPFProcedureViews_Conditioning_ConditioningStressControl_PromptGetFilePathForExecuteLoadCommand());
                if (dlgResult.dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // First throws if no string property carries the creep file path scalar id; on
                    // cancel the stored path is left unchanged.
                    ViewModel.StringProperties.Where(p => p.ScalarReference.VariableId == TartScalarIds.ProcedureCreepFilePath).First().Value = dlgResult.result;
                }
            }
        }
    }
}
