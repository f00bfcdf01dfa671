/*
 * Wraps one TempCalKCellAnalysis entry so its standard's user name and enthalpy, its measured cell
 * constant and a separately supplied constant can be bound. The setters for the first three write
 * each change back into the model, so edits flow straight into the analysis object. KCellConstant
 * stays only in the view model.
 */
using System;
using System.Linq;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.Sdt.MercurySdtViewModels.ViewModels
{
    public class TempCalKCellAnalysisItemViewModel: ViewModelBase
    {
        string _userName;
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                SetProperty<String>(ref _userName, value, "UserName");
                ((InstrumentItemBase)_model.Standard).UserName = value;
            }
        }

        float _userEnthalpy;
        public float UserEnthalpy
        {
            get
            {
                return _userEnthalpy;
            }
            set 
            {
                SetProperty<float>(ref _userEnthalpy, value, "UserEnthalpy");
                _model.Standard.UserEnthalpy = value;
            }
        }

        float _kCellMeasured;
        public float KCellMeasured
        {
            get
            {
                return _kCellMeasured;
            }
            set
            {
                SetProperty<float>(ref _kCellMeasured, value, "KCellMeasured");
                // Edits always go to the Heat entry of KCellMeasured, while the constructor reads
                // whichever entry First() returns.
                _model.KCellMeasured[MercuryHeatFlowType.Heat].Float=value;
            }
        }

        float _kCellConstant;
        public float KCellConstant
        {
            get
            {
                return _kCellConstant;
            }
            set
            {
                // This value is not written back to the model; it comes only from the constructor
                // argument or later assignments.
                SetProperty<float>(ref _kCellConstant, value, "KCellConstant");
            }
        }

        private TempCalKCellAnalysis _model;
        //constructor
        public TempCalKCellAnalysisItemViewModel(TempCalKCellAnalysis model, float kCellConstant)
        {
            // _model must be set first because the property setters below write into it, and
            // running them earlier would dereference a null model.
            _model = model;

            UserName = ((InstrumentItemBase)_model.Standard).UserName;
            UserEnthalpy = _model.Standard.UserEnthalpy;
            // First() throws if KCellMeasured is empty, so the model needs at least one entry.
            KCellMeasured = _model.KCellMeasured.First().Value.Float;
            KCellConstant = kCellConstant;
        }
    }
}
