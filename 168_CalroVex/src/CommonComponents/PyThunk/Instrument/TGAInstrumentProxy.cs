/*
 * TGA-specific instrument proxy. At construction it resolves the test service, the execution
 * service and the Mercury instrument from the Unity container held by the common service locator.
 * The Mercury instrument's transducer supplies the weight calibration age. Calibration age for
 * other types is delegated to the base class, with some types remapped. Sample-name and
 * calibration dialogs are shown on the UI thread through MainApp.App.InvokeForUI.
 */
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PyThunk;
using CalroVex.CommonComponents.PyThunk.Data;
using CalroVex.CommonComponents.PyThunk.GUI;
using CalroVex.Utils;
using Unity;

namespace CalroVex.CommonComponents.PyThunk.Instrument { 

    public class TGAInstrumentProxy : InstrumentMercuryProxy  {

        #region Fields
        private MercuryCommonTestService.ITestService _testService;
        private MercuryCommonExecutionService.IExecutionService _executionService;
        private Thermal.Mercury.InstrumentSupport.IMercuryInstrument _mercuryInstrument;

        #endregion

        #region Constructor

        public TGAInstrumentProxy(ResultsHandler.InstrumentGeneral.IInstrument instr)
            : base(instr)
        {
            Unity.IUnityContainer unity = CommonServiceLocator.ServiceLocator.Current.GetInstance<Unity.IUnityContainer>();
            _testService = unity.Resolve<MercuryCommonTestService.ITestService>();
            _executionService = unity.Resolve<MercuryCommonExecutionService.IExecutionService>();
            _mercuryInstrument = unity.Resolve<Thermal.Mercury.InstrumentSupport.IMercuryInstrument>();
        }
        #endregion

        /// <summary>
        /// ReactiveForceAir is answered with the ReactiveForceInert age. The node argument is not
        /// forwarded, and every base call gets null.
        /// </summary>
        public override long DaysSinceAppliedCalibration(Thermal.Mercury.InstrumentSupport.CalibrationTypes calibrationType, Thermal.Mercury.InstrumentSupport.IMercuryNode node = null) {
            switch (calibrationType) {
                case Thermal.Mercury.InstrumentSupport.CalibrationTypes.ReactiveForceAir:
                    return base.DaysSinceAppliedCalibration(Thermal.Mercury.InstrumentSupport.CalibrationTypes.ReactiveForceInert, null);
                case Thermal.Mercury.InstrumentSupport.CalibrationTypes.WaterVaporGeneration:
                    return base.DaysSinceAppliedCalibration(calibrationType, null);
                case Thermal.Mercury.InstrumentSupport.CalibrationTypes.Weight:
                    InstrumentMercuryTga.Nodes.Transducer.WeightCalImplementation wc = (_mercuryInstrument.Transducer as InstrumentMercuryTga.Nodes.Transducer.ITGATransducer).WeightCal;
                    // Weight age comes from the transducer's applied calibration: a calibration
                    // applied 2.5 days ago gives TimeSpan.Days = 2, since whole days are
                    // truncated. A missing calibration or an unset time (DateTime.MinValue) gives
                    // long.MaxValue.
                    if (wc != null && wc.AppliedCalibration.TimeApplied != System.DateTime.MinValue) {
                        return (System.DateTime.Now - wc.AppliedCalibration.TimeApplied).Days;
                    }
                    return long.MaxValue;
                default:
                    return base.DaysSinceAppliedCalibration(calibrationType, null);
            }
        }

        public override bool QuerySampleInformation()
        {
            string smpName = null;
            string smpOperator = null;
            string smpNotes = null;
            string smpProject = null;

            var bUpdate = false;

            // The dialog is created on the calling thread but queried on the UI thread. The result
            // is only whether the dialog reported an update; the entered values stay in the
            // locals.
            TGASampleNameDialog dlg = new TGASampleNameDialog();
            MainApp.App.InvokeForUI(new System.Action(() =>
            {
                bUpdate = dlg.QuerySampleNameEx(ref smpName, ref smpOperator, ref smpNotes, ref smpProject);
            }));

            return bUpdate;
        }

        public System.Windows.Forms.Form GetCalibrationForm(int which)
        {
            System.Windows.Forms.Form calForm;
            // 0 selects the semi-automatic weight calibration form; any other number, negatives
            // included, selects the automatic one.
            if (which == 0)
                calForm = new TGASemiWeightCalAutomationForm();
            else
                calForm = new TGAAutoWeightCalAutomationForm();
            return calForm;
        }

        private static System.Windows.Forms.Form GetCalibrationForm(string which)
        {
            System.Windows.Forms.Form calForm = null;
            // Only the exact, case-sensitive text "Semi-Auto" picks the semi-automatic form, and
            // every other string picks the automatic one; which must not be null.
            if (which.Equals("Semi-Auto"))
                calForm = new TGASemiWeightCalAutomationForm();
            else
                calForm = new TGAAutoWeightCalAutomationForm();

            return calForm;
        }

        public override bool Calibrate(int which)
        {
            // The form runs modally on the UI thread, owned by the main form, and the delegate
            // supplies the default result from the modal-dialog result provider. The wrapper is
            // disposed after the dialog closes, and the method returns true whatever the dialog
            // returns.
            return MainApp.App.InvokeForUI<bool>(() =>
            {
                using (var dlg = DialogWrapper.CreateFromForm(GetCalibrationForm(which)))
                {
                    dlg.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_PyThunk_ModalDialogDefaultResultProvider>().Common_PyThunk_Instrument_InstrumentMercuryProxy_PromptCalibrateForm());
                }
                return true;
            });
        }

        public override bool Calibrate(string which)
        {
            // Same flow as the numeric overload, but the default result comes from the provider's
            // PromptCalibrate entry instead of PromptCalibrateForm.
            return MainApp.App.InvokeForUI<bool>(() =>
            {
                using (var dlg = DialogWrapper.CreateFromForm(GetCalibrationForm(which)))
                {
                    dlg.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_PyThunk_ModalDialogDefaultResultProvider>().Common_PyThunk_Instrument_InstrumentMercuryProxy_PromptCalibrate());
                }
                return true;
            });
        }
    }
}
