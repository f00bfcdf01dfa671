using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;
using CalroVex.Utils;
using Newtonsoft.Json;

namespace CalroVex.CommonComponents.UI {
    /// <summary>
    /// Modal dialog of the visual method builder that shows the instrument's step form for a
    /// procedure step and hands back the edited step.
    /// </summary>
    public class RheologyStepEditor : Form {
        // Same keys ProcedureProxy.add_step(json) reads the step type from.
        private const string ProcedureTypeKey = "ProcedureType";
        private const string RampTypeKey = "RampType";

        private Button okBtn;
        private Button cancelBtn;
        private Panel formPanel;

        /// <summary>
        /// Creates a step of the named procedure and ramp type, shows its form for editing and
        /// returns the step summary; jsonString gets the step's parameters with its procedure and
        /// ramp type. Cancel, or an instrument without step forms, returns empty strings.
        /// </summary>
        public static string DisplayRheologyStepForEditing( string procedureType, string rampType, out string jsonString ) {
            string summary = string.Empty;
            string json = string.Empty;
            MainApp.App.InvokeForUI( new MethodInvoker( delegate () {
                summary = editStep( procedureType, rampType, out json );
            } ) );
            jsonString = json;
            return summary;
        }

        private static string editStep( string procedureType, string rampType, out string jsonString ) {
            jsonString = string.Empty;
            IInstrument instrument = ( MainApp.App as IHasInstrument )?.Instrument;
            IProcedureFactory factory = ( instrument as IInstrumentProcedure )?.ProcedureFactory;
            IXAMLFormLoader formLoader = instrument as IXAMLFormLoader;
            if( factory == null || formLoader == null || !formLoader.UseFormLoader )
                return string.Empty;

            ProcedureType procType = factory.GetProcedureType( procedureType );
            int subType = factory.GetSubType( procType, rampType );
            IProcedure step = factory.CreateProcedure( instrument.InstrumentType, procType, subType, false );
            if( step == null )
                return string.Empty;

            // The step's own limits first, then the instrument's, as the method editor does.
            var limits = new List<ILimitsPool>();
            ILimitsPool stepLimits = ( instrument as IInstrumentProcedureLimitsSupport )?.GetProcedureLimits( step );
            if( stepLimits != null )
                limits.Add( stepLimits );
            ILimitsPool instrumentLimits = ( instrument as IInstrumentDataSupport )?.Limits;
            if( instrumentLimits != null )
                limits.Add( instrumentLimits );

            object stepForm = formLoader.LoadXAMLFormFromProcedure( null, step, limits );
            if( stepForm == null )
                return string.Empty;

            using( var wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm( new RheologyStepEditor( stepForm, factory.GetProcedureTypeName( procType ) ) ) ) {
                // Without a shown dialog there is no edited step.
                var res = wrapper.ShowDialog( MainApp.App.MainForm as Form, () => DialogResult.Cancel );
                if( res != DialogResult.OK )
                    return string.Empty;
            }

            Dictionary<string, object> parameters = new ProcStep( step ).parameter_dictionary;
            parameters[ProcedureTypeKey] = (int)procType;
            parameters[RampTypeKey] = subType;
            jsonString = JsonConvert.SerializeObject( parameters );
            return step.Summary ?? string.Empty;
        }

        public RheologyStepEditor( object stepForm, string title ) {
            InitializeComponent();
            Text = title;
            if( stepForm is System.Windows.UIElement element )
                formPanel.Controls.Add( new ElementHost { Dock = DockStyle.Fill, Child = element } );
            else if( stepForm is Control control ) {
                control.Dock = DockStyle.Fill;
                formPanel.Controls.Add( control );
            }
        }

        private void InitializeComponent() {
            formPanel = new Panel();
            okBtn = new Button();
            cancelBtn = new Button();
            SuspendLayout();

            formPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            formPanel.Location = new System.Drawing.Point( 12, 12 );
            formPanel.Size = new System.Drawing.Size( 560, 400 );

            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okBtn.DialogResult = DialogResult.OK;
            okBtn.Location = new System.Drawing.Point( 416, 424 );
            okBtn.Size = new System.Drawing.Size( 75, 23 );
            okBtn.Text = "OK";

            cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelBtn.DialogResult = DialogResult.Cancel;
            cancelBtn.Location = new System.Drawing.Point( 497, 424 );
            cancelBtn.Size = new System.Drawing.Size( 75, 23 );
            cancelBtn.Text = "Cancel";

            AcceptButton = okBtn;
            CancelButton = cancelBtn;
            ClientSize = new System.Drawing.Size( 584, 459 );
            Controls.Add( formPanel );
            Controls.Add( okBtn );
            Controls.Add( cancelBtn );
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout( false );
        }
    }
}
