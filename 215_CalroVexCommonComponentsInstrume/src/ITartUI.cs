using System.Collections.Generic;
using System.Windows.Controls;
using CalroVex.Utils;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Primary Instrument UI Interface
    /// 
    /// Project         : Ares
    /// 
    /// File            : ITartUI.cs
    /// 
    /// Created         : 2006
    /// </summary>

    public interface ITartUI : ITartInstrNotify,
                               IToolWindowProvider,
                               IImageProvider,
                               ICmdConsumer,
                               IARESG2InstrumentRealTimeUI,
                               ICalibrationProvider,
                               IInstrumentWpfFormScalarExtracter
    {

        // project is owner of instr..

        ITartInstrument Instrument { get; }

        /// <summary>
        /// Shows a fixed info message with no parameter.
        /// </summary>
        void InfoMsg( AresInfoMsg msg );

        // show msg box with parameter

        void InfoMsg( AresInfoMsg msg, string s );

        /// <summary>
        /// Settable handler of variables for the forms.
        /// </summary>
        IVariablesHandler VariablesHandler { get; set; }

        /// <summary>
        /// Returns the pending UI request, as object.
        /// </summary>
        object GetUIRequest();

        /// <summary>
        /// IsAres and IsRSA tell the instrument family.
        /// </summary>
        bool IsAres { get; }

        /// <summary>
        /// True for an RSA instrument.
        /// </summary>
        bool IsRSA { get; }

        // form name would be "FormTestSetup.xaml.cs" knows how to find *.xaml

        object LoadXAMLFormFromName( string fileName );

        /// <summary>
        /// Loads a calibration form by its name.
        /// </summary>
        object GetCalibrationForm(string calFormName);

        // form type makes decision which form class to construct

        object LoadXAMLFormFromProcedure( IResultsDoc doc, Procedure procedure , List<ILimitsPool> limits );		
	
        // when user changes geometry selected (we assume form hasn't yet been displayed or bound), update each limits in collection

        void PushLimitsIntoNewForms(List<ILimitsPool> limits, UserControl view);
    	
        // for GenericXclickButtonView

        object LoadXAMLClickButtonControl( IResultsDoc doc, ScalarPool pool, ILimitsPool limits );

        // confirm correct workflow for wait on reset

        bool HandleUISemaphore( Seq1Semaphore seq );

        /// <summary>
        /// Maps a status string id to its text.
        /// </summary>
        string GetStatusStringText(int statusStrId);

        /// <summary>
        /// Name shown for the instrument.
        /// </summary>
        string InstrumentName { get; }

        /// <summary>
        /// Runs a script method by name; false if it fails.
        /// </summary>
        bool DoScript( string methodName );

        /// <summary>
        /// Asks the UI to refresh.
        /// </summary>
        void QueryUpdate();

        /// <summary>
        /// Maps a Tart severity to a host notification level.
        /// </summary>
        NotificationLevel NotificationFromTartSeverity(EvtSeverity sev);

        /// <summary>
        /// Factory for app views.
        /// </summary>
        IAppViewFactory AppViewFactory { get; }
       


        /// <summary>
        /// Pushes changed options into the UI.
        /// </summary>
        void UpdateOptions(Options options);
    };


}
