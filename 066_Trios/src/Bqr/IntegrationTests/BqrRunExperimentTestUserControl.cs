/*
 * A WinForms test control that starts a method run on the instrument when its button is clicked.
 * The constructor builds the shared collaborators once: an instrument factory, a touchscreen link,
 * and method and procedure providers that log through one shared logger. Each click wraps them in
 * a fresh StartMethodRequestHandler and awaits its reply. SetMethodGuid must be called before
 * clicking so the request names the intended method.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Trios.Bqr.TouchscreenLink;
using Trios.Bqr.TouchscreenLink.Handlers.StartMethod;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.IntegrationTests
{
    public class BqrRunExperimentTestUserControl : UserControl
    {
        /// <summary>
        /// Method identifier sent with every start request; it is written only by SetMethodGuid and
        /// read on each click.
        /// </summary>
        private Guid _methodGuid;
        private Button btnRunMethod;
        private IContainer components = null;
        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        private readonly CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces.ITouchscreenLink _touchscreenLink;

        public BqrRunExperimentTestUserControl()
        {
            InitializeComponent();

            var prefs = CalroVex.Utils.MainApp.App.Prefs;

            var fileProvider = new CalroVex.Common.General.FileProvider();
            // One console-and-file logger instance is shared by the touchscreen link and the
            // logger factory.
            var logger = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger.ConsoleAndFileLogger(new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.TimeProvider());

            var commandProtocol = TouchscreenLinkFactory.CommandProtocol;

            _instrumentArFactory = new InstrumentArFactory();
            // The link takes 5000 and the command protocol from TouchscreenLinkFactory; every
            // handler built on click reuses this one instance.
            _touchscreenLink = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes.TouchscreenLink(5000, commandProtocol, logger);
            // The factory starts with an empty type-to-logger map plus the shared logger; the next
            // line requests the logger for this control's type, which both providers use.
            var loggerFactory = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger.DcrLoggerFactory(Immutable2.ImmutableDictionary<Type, CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces.IDcrLogger>.Empty, logger);
            var dcrLogger = loggerFactory.GetLogger(typeof(BqrRunExperimentTestUserControl));
            _methodProvider = new MethodProviderFromFiles(fileProvider, prefs, dcrLogger);
            _procedureProvider = new ProcedureProvider(prefs, null, dcrLogger);

            TimeoutMs = 5000;
        }

        public int TimeoutMs { get; private set; }

        /// <summary>
        /// Only stores the value; it takes effect when the click handler next builds its arguments.
        /// </summary>
        public void SetMethodGuid(Guid methodGuid)
        {
            _methodGuid = methodGuid;
        }

        private async void btnRunMethod_Click(object sender, EventArgs e)
        {
            const int timeOutMs = 5000;

            // Sample, project and operator names are fixed test values, so only the method Guid
            // changes between runs.
            var startMethodArguments = new StartMethodArguments(_methodGuid, "SampleName", "Project", "Operator1");

            // A new handler is made per click from the constructor's collaborators, the
            // StartMethod entry and the 5000 ms timeout.
            var handler = new StartMethodRequestHandler(_instrumentArFactory, _touchscreenLink, _methodProvider, _procedureProvider, TouchscreenLinkFactory.StartMethod, timeOutMs);
            var response = await handler.ActionAsync(startMethodArguments, timeOutMs, System.Threading.CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnRunMethod = new Button();
            SuspendLayout();
            btnRunMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnRunMethod.Location = new System.Drawing.Point(189, 34);
            btnRunMethod.Margin = new Padding(1);
            btnRunMethod.Name = "btnRunMethod";
            btnRunMethod.Size = new System.Drawing.Size(169, 57);
            btnRunMethod.TabIndex = 4;
            btnRunMethod.Text = "Run Method";
            btnRunMethod.UseVisualStyleBackColor = true;
            btnRunMethod.Click += new EventHandler(btnRunMethod_Click);
            //
            // BqrRunExperimentTestUserControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnRunMethod);
            Margin = new Padding(1);
            Name = "BqrRunExperimentTestUserControl";
            Size = new System.Drawing.Size(572, 485);
            ResumeLayout(false);
        }

        #endregion
    }
}
