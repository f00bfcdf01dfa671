/*
 * Conditioning view that adds Load and Save commands for choosing file paths. The constructor
 * stores the instrument, builds a BaseAresConditioningViewModel, loads the XAML, and binds the two
 * RoutedCommand properties to handlers on this control. Each handler opens a Windows Forms file
 * dialog that starts in the instrument's data path combined with its type name. On OK, it writes
 * the chosen path into the view model's string property for a matching scalar id:
 * ProcedureCreepFilePath for Load and ProcedureCreepFileSavePath for Save. Only the path is
 * stored; no file is read or written here.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    public partial class ConditioningStressControl : BaseViewEx
    {
        /// <summary>
        /// Used for the dialogs' starting folder. It stays null when the parameterless constructor
        /// is used, and the command handlers read it without a check.
        /// </summary>
        private readonly ITartInstrument _instrument;

        /// <summary>
        /// Each view instance gets its own command objects, which the XAML can reach through these
        /// properties. The bindings in the constructor map them to the handlers.
        /// </summary>
        public RoutedCommand LoadCommand { get; set; } = new RoutedCommand();
        public RoutedCommand SaveCommand { get; set; } = new RoutedCommand();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConditioningStressControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Normal constructor.
        /// </summary>
        /// <param name="doc">Document reference.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public ConditioningStressControl(IResultsDoc doc, ScalarBucket scalars, List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
        {
            _instrument = instrument;
            ViewModel = new AresWPFProcedureViewModels.BaseAresConditioningViewModel(doc, scalars, limits, instrument);

            InitializeComponent();

            //Create command binding for Load
            System.Windows.Input.CommandBinding loadCommandBinding = new System.Windows.Input.CommandBinding(LoadCommand, this.ExecuteLoadCommand);
            // With the binding on this control, the command is handled when it is raised by an
            // element inside this view and bubbles up to it.
            this.CommandBindings.Add(loadCommandBinding);

            //Create command binding for Save
            loadCommandBinding = new System.Windows.Input.CommandBinding(SaveCommand, this.ExecuteSaveCommand);
            this.CommandBindings.Add(loadCommandBinding);
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        private void ExecuteLoadCommand(object sender, ExecutedRoutedEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog fileToOpenDialog = new System.Windows.Forms.OpenFileDialog())
            {
                fileToOpenDialog.Filter = CalroVex.CommonComponents.FormHelper.Properties.Resources.FileCreepLoadDialogFilter;
                // The starting folder is the data path with the instrument type name appended. For
                // example, data path D and type name T give D\T.
                fileToOpenDialog.InitialDirectory = Path.Combine(_instrument.Prefs.DataPath, _instrument.InstrumentTypeName);
                if (fileToOpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    // First throws if no string property carries this scalar id, so the view model
                    // must expose ProcedureCreepFilePath.
                    IScalarStringProperty stringProperty = ViewModel.StringProperties.Where(p => p.ScalarReference.VariableId == TartScalarIds.ProcedureCreepFilePath).First();
                    stringProperty.Value = fileToOpenDialog.FileName;                }
            }
        }

        private void ExecuteSaveCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Save uses the same filter and starting folder as Load.
            using (System.Windows.Forms.SaveFileDialog fileToOpenDialog = new System.Windows.Forms.SaveFileDialog()) {
                fileToOpenDialog.Filter = CalroVex.CommonComponents.FormHelper.Properties.Resources.FileCreepLoadDialogFilter;
                fileToOpenDialog.InitialDirectory = Path.Combine(_instrument.Prefs.DataPath, _instrument.InstrumentTypeName);

                if (fileToOpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    // Save writes a different scalar than Load, so the load path and save path are
                    // kept separately.
                    IScalarStringProperty stringProperty = ViewModel.StringProperties.Where(p => p.ScalarReference.VariableId == TartScalarIds.ProcedureCreepFileSavePath).First();
                    stringProperty.Value = fileToOpenDialog.FileName;
                }
            }
        }

        public override string GetThumbnailText()
        {
            // The thumbnail text is taken from the view model.
            return ViewModel.ThumbnailString;
        }
    }
}
