/*
 * A view model for the run page of a thermal results file. Most properties read and write scalars
 * in the results' main bucket, or fields of the attached SampleThermal. Each setter raises its own
 * change and also ScalarsAreOriginal, so the view can show whether the user values differ from the
 * instrument ones. The constructor seeds missing offset scalars from a user preference, then calls
 * UpdateSizes to capture the original sizes and build the size wrappers. The original length and
 * CTE are cached only on the first read of ScalarsAreOriginal. OnResetSample copies those cached
 * values, and before that read they are still NaN.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Settings;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.Mercury.General;
using CalroVex.Mercury.TmaUI;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.ThermalCommon.Legacy;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.InstrumentTriosTma;
using CalroVex.ThermalCommon;


namespace CalroVex.Mercury.TmaUI.ResultsFile.QSeries
{
    public class QTmaResultsExperimentViewModel : INotifyPropertyChanged
    {
        readonly ResultsFileThermalQS QResults;
        private readonly IResultsFile _results;
        /// <summary>
        /// Holds the instrument initial length in meters, as named. NaN means it has not been
        /// cached yet or the scalar is absent.
        /// </summary>
        private double _initialWeightMeters = double.NaN;
        private double _originalCteConstant = double.NaN;
        /// <summary>
        /// The original sample sizes use NaN as a "not captured" marker, so UpdateSizes captures
        /// each of them at most once.
        /// </summary>
        private double _originalSize1 = double.NaN;
        private double _originalSize2 = double.NaN;
        private double _originalSize3 = double.NaN;
        private bool _lengthUpdated;
        private SampleShapesEnum _userSampleShape = SampleShapesEnum.LftCylinderExpansion;

        private ProbeTypeEnum _probeType = ProbeTypeEnum.Expansion;

        /// <summary>
        /// Maps each dimension-change offset choice to its localized label, to fill a selection
        /// list.
        /// </summary>
        public Dictionary<DimensionChangeOffsetEnum, string> DimensionChangeOffsetSelections { get; } = new Dictionary<DimensionChangeOffsetEnum, string>
        {
            { DimensionChangeOffsetEnum.None, Resources.None },
            { DimensionChangeOffsetEnum.SizeAt25, Resources.SizeAt25C },
            { DimensionChangeOffsetEnum.Zero, Resources.Zero },
        };

        public QTmaResultsExperimentViewModel(IAppDoc doc)
        {
            // The document must implement IResults. Otherwise files is null and the next line
            // throws.
            var files = doc as IResults;
            QResults = files.Results as ResultsFileThermalQS;
            _results = files.Results;
            UserSampleShape = SampleShapesEnum.LftCylinderExpansion;

            // A stored user initial length other than 0 mm marks the length as already updated.
            if (UserInitialLengthScalar != 0)
                LengthUpdated = true;

            ProbeType = ProbeTypeEnum.Expansion;

            // This runs only for a results file without a DimensionChangeOffset scalar. It reads
            // the "DimensionChangeOffset" preference (default 0) and writes the same value into
            // both the instrument and the user offset scalars. Because both start equal,
            // ScalarsAreOriginal sees no change in the offset.
            if (!_results.ScalarPool.ContainsScalar(ThermalScalarIds.DimensionChangeOffset))
            {
                DimensionChangeOffsetEnum dimensionChangeOffsetEnum = (DimensionChangeOffsetEnum)MainApp.App.Prefs.GetUserSetting("DimensionChangeOffset", 0);
                _results.ScalarPool.MainBucket[ThermalScalarIds.DimensionChangeOffset].SetValue((int)dimensionChangeOffsetEnum);
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset].SetValue((int)dimensionChangeOffsetEnum);
                OnPropertyChanged("SelectedDimensionChangeOffset");
            }

            ProcedureParamTypesWithLocalized = new Dictionary<ProcedureParameterTypeEnum, string>()
            {
                { ProcedureParameterTypeEnum.None, Resources.None },
                { ProcedureParameterTypeEnum.Force, Resources.Force },
                { ProcedureParameterTypeEnum.Strain, Resources.Strain },
                { ProcedureParameterTypeEnum.Stress, Resources.Stress },
            };

            // UpdateSizes runs last, once the results reference is set.
            UpdateSizes();
        }

        /// <summary>
        /// First captures each original size only while it is still NaN, so repeated calls keep the
        /// first value. Then it seeds each user size scalar only when it is absent, so user sizes
        /// already saved in the file survive. Finally it wraps each user scalar in a
        /// ValidatableScalarProperty with the limits 0 and 100000.
        /// </summary>
        private void UpdateSizes()
        {
            // stash original sizes in case user wants to revert back to original size.
            if (double.IsNaN(_originalSize1) && _results.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize1mm))
                _originalSize1 = _results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm].GetDouble();
            if (double.IsNaN(_originalSize2) && _results.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize2mm))
                _originalSize2 = _results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm].GetDouble();
            if (double.IsNaN(_originalSize3) && _results.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize3mm))
                _originalSize3 = _results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm].GetDouble();

            // initialize new sizes to original size (this copy of original sizes will get stored in results file)
            if (!_results.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize1mm))
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm].SetValue(_originalSize1);
            // If the matching original size scalar was absent, the user size is seeded with NaN.
            if (!_results.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize2mm))
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm].SetValue(_originalSize2);
            if (!_results.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize3mm))
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm].SetValue(_originalSize3);


            // create scalar wrappers for the user sample sizes
            UserSize1 = new ValidatableScalarProperty((SuperValue)_results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm],0,100000,3);
            UserSize2 = new ValidatableScalarProperty((SuperValue)_results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm],0,100000,3);
            UserSize3 = new ValidatableScalarProperty((SuperValue)_results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm],0,100000,3);
        }

        private void ScalarChanged(Guid scalar)
        {
            if (scalar == ThermalScalarIds.UserInitialLengthMeters)
                OnPropertyChanged("UserInitialLengthScalar");

            if (scalar == ThermalScalarIds.InstrumentCTEConstant)
                OnPropertyChanged("UserCteScalar");

            if (scalar == ThermalScalarIds.UserDimensionChangeOffset)
                OnPropertyChanged("SelectedDimensionChangeOffset");
        }

        public bool LengthUpdated
        {
            get { return _lengthUpdated; }
            set
            {
                _lengthUpdated = value;
                OnPropertyChanged("LengthUpdated");
            }
        }

        public List<KeyValuePair<MercuryTestMode, string>> TestModeList { get { return TmaTestModes.AllTestModeList; } }

        Dictionary<ProcedureParameterTypeEnum, string> _procedureParamTypesWithLocalized;
        public Dictionary<ProcedureParameterTypeEnum, string> ProcedureParamTypesWithLocalized
        {
            get { return _procedureParamTypesWithLocalized; }
            set
            {
                _procedureParamTypesWithLocalized = value;
                OnPropertyChanged("ProcedureParamTypesWithLocalized");
            }
        }



        /// <summary>
        /// The user length is held in millimetres and is divided by 1000 to compare with the meters
        /// original. For example, 25.4 mm gives 0.0254, which matches a stored 0.0254 within 1e-9.
        /// The CTE uses the same tolerance, the offsets must be equal integers, and size 1 must
        /// match exactly. Any comparison against a NaN original is false, so missing originals make
        /// this false.
        /// </summary>
        public bool ScalarsAreOriginal
        {
            get
            {
                // We need the original to compare to what the user may have changed it to
                if (double.IsNaN(_initialWeightMeters) && _results.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentInitialLengthMeters))
                    _initialWeightMeters = _results.ScalarPool.MainBucket[ThermalScalarIds.InstrumentInitialLengthMeters].GetDouble();
                if (double.IsNaN(_originalCteConstant) && _results.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentCTEConstant))
                    _originalCteConstant = _results.ScalarPool[ThermalScalarIds.InstrumentCTEConstant].GetDouble();

                return Math.Abs(UserInitialLengthScalar / 1000 - _initialWeightMeters) < 0.000000001 &&
                        Math.Abs(UserCteScalar - _originalCteConstant) < 0.000000001 &&
            (_results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset]).GetInt() == (_results.ScalarPool.MainBucket[ThermalScalarIds.DimensionChangeOffset]).GetInt() &&
                    _originalSize1 == UserSize1.DoubleValue;
            }
        }

        /// <summary>
        /// The direct cast to IHasSample throws if the results do not implement it. When the sample
        /// is not a SampleThermal, the getter returns 0 and the setter stores nothing but still
        /// raises both notifications.
        /// </summary>
        public virtual double SampleMassScalar
        {
            get
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                return sample == null ? 0 : sample.SampleSize;
            }
            set
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                if (sample != null) sample.SampleSize = value;

                OnPropertyChanged("SampleMassScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        /// <summary>
        /// Follows the same pattern as SampleMassScalar. With no SampleThermal, the getter returns
        /// an empty string and the value is not stored.
        /// </summary>
        public string SampleNameScalar
        {
            get
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                return sample == null ? "" : sample.Name;
            }
            set
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                if (sample != null) sample.Name = value;

                OnPropertyChanged("SampleNameScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public string OperatorScalar
        {
            get
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                return sample == null ? "" : sample.Operator;
            }
            set
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                if (sample != null) sample.Operator = value;

                OnPropertyChanged("OperatorScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public string ProjectScalar
        {
            get
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                return sample == null ? "" : sample.Project;
            }
            set
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                if (sample != null) sample.Project = value;

                OnPropertyChanged("ProjectScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public string CommentsScalar
        {
            get
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                return sample == null ? "" : sample.Notes;
            }
            set
            {
                var sample = ((IHasSample)_results).Sample as SampleThermal;
                if (sample != null) sample.Notes = value;

                OnPropertyChanged("CommentsScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }


        /// <summary>
        /// The argument is ignored. The length and offset are restored through their properties, so
        /// change notifications fire. The three sizes are written straight into the user scalars.
        /// </summary>
        public void OnResetSample(object o)
        {
            // The cached length is in meters, so it is scaled to millimetres here. The setter
            // divides it back by 1000.
            UserInitialLengthScalar = _initialWeightMeters * 1000;
            UserCteScalar = _originalCteConstant;
            SelectedDimensionChangeOffset = (DimensionChangeOffsetEnum)_results.ScalarPool.MainBucket[ThermalScalarIds.DimensionChangeOffset].GetInt();
            _results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm].SetValue(_originalSize1);
            _results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm].SetValue(_originalSize2);
            _results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm].SetValue(_originalSize3);
        }



        IPrintSampleText GetPrintHelper(IAppDoc doc)
        {
            return new QTmaPrintHelper(doc);
        }

        public SampleShapesEnum UserSampleShape
        {
            get { return _userSampleShape; }
            set
            {
                _userSampleShape = value;
                OnPropertyChanged("UserSampleShape");
            }
        }

        /// <summary>
        /// Exposes the user initial length in millimetres over a scalar stored in meters. For
        /// example, a stored 0.01 reads as 10. The getter returns 0 when the scalar is absent.
        /// </summary>
        public double UserInitialLengthScalar
        {
            get
            {
                if (_results.ScalarPool.MainBucket.Contains(ThermalScalarIds.UserInitialLengthMeters))
                    return 1000 * _results.ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters].GetDouble();
                return 0;
            }
            set
            {
                // For example, 10 mm is stored as 0.01.
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters].SetValue(value / 1000.0);
                MainAppNotify.NotifyNoDialogDebug("Changing user Size to: " + value + " mm");

                OnPropertyChanged("UserInitialLengthScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public ValidatableScalarProperty UserSize1 { get; set; }
        public ValidatableScalarProperty UserSize2 { get; set; }
        public ValidatableScalarProperty UserSize3 { get; set; }

        /// <summary>
        /// Reads and writes the user CTE scalar. ScalarsAreOriginal compares it with the cached
        /// InstrumentCTEConstant.
        /// </summary>
        public double UserCteScalar
        {
            get => _results.ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant].GetDouble();

            set
            {
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant].SetValue(value);
                MainAppNotify.NotifyNoDialogDebug("Changing user Cte Constant to: " + value);

                OnPropertyChanged("UserCteScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public ProbeTypeEnum ProbeType
        {
            get { return _probeType; }
            set
            {
                _probeType = value;
                OnPropertyChanged("ProbeType");
            }
        }

        /// <summary>
        /// The choice is stored as an int in the user offset scalar. The instrument offset scalar
        /// is left untouched and serves as the reference for ScalarsAreOriginal and OnResetSample.
        /// </summary>
        public DimensionChangeOffsetEnum SelectedDimensionChangeOffset
        {
            get
            {
                return (DimensionChangeOffsetEnum)_results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset].GetInt();
            }
            set
            {
                _results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset].SetValue((int)value);
                OnPropertyChanged("SelectedDimensionChangeOffset");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
